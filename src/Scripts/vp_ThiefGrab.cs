/*
 * Extends the base grab behaviour for carrying big items. TryInteract toggles between StartGrab
 * and StopGrab. Update runs every frame and handles the held object: it follows the player, snaps
 * decorations onto tagged wall and floor surfaces, previews and applies wallpaper, and tints the
 * object to show whether placement is allowed. UpdateInput takes small items straight into the
 * inventory through LateDestroy. StopGrab can refuse to drop a blocked big item or a wallpaper
 * aimed at a wall. The static flags holdingSomething and placingSomething are shared by every
 * instance. onTheWall and onCollision carry state from Update over to StopGrab.
 */
using System;
using UnityEngine;

public class vp_ThiefGrab : vp_Grab
{
    /// <summary>
    /// Update copies this into the base ThrowStrength every frame, so any other ThrowStrength value
    /// is overwritten.
    /// </summary>
    private float throwStrengthOverride = 10.0f;
    public bool isDragged;
    public bool changeRotation;
    public Vector3 rotationToChange;
    /// <summary>
    /// Static, so it is shared by all grabbable objects. StartGrab sets it, and StopGrab clears it,
    /// as does consuming a wallpaper. Update reads it to force a drop on game over.
    /// </summary>
    public static bool holdingSomething;
    /// <summary>
    /// Static. It is set to true here while a held decoration targets a valid wall or floor
    /// surface.
    /// </summary>
    public static bool placingSomething;
    /// <summary>
    /// Reset at the start of every Update and set again only when this frame's raycasts find a
    /// valid surface. It decides the highlight colour, whether StopGrab freezes the object in
    /// place, and whether a drop is refused.
    /// </summary>
    public bool onTheWall;
    /// <summary>
    /// Accumulated spin in 45 degree steps around decorUp. It is not reset between grabs. For
    /// example, two ScrollDown presses and one ScrollUp press give 45 + 45 - 45 = 45.
    /// </summary>
    private float tempRotation;
    /// <summary>
    /// Time until which the held furniture counts as blocked. Every frame it cannot be placed, this
    /// is pushed to now + 0.4. While it is in the future and the object is not snapped, the object
    /// fades and StopGrab refuses to drop big items.
    /// </summary>
    public float onCollision;
    /// <summary>
    /// Only read in this class. While it is in the future, the snapped highlight turns red instead
    /// of green.
    /// </summary>
    public float onCollisionOtherItem;
    public GameObject collisionObject;


    public override bool TryInteract(vp_PlayerEventHandler player)
    {
        // Only big items, or items temporarily flagged as big, are grabbed through this path.
        // Objects without an ItemObject pass this check.
        if (gameObject.GetComponent<ItemObject>() != null && !gameObject.GetComponent<ItemObject>().itemAsset.isBigItem
            && !gameObject.GetComponent<ItemObject>().tempBigItem) return false;
        if (vp_ThiefInput.isLeaning) return false;
        Debug.Log("try interact");

        if (!(player is vp_FPPlayerEventHandler))
        {
            return false;
        }

        // The first player to interact is cached. Later calls keep that reference.
        if (m_Player == null)
        {
            m_Player = player;
        }

        if (player == null)
        {
            return false;
        }
        
        // get player character controller
        if (m_Controller == null)
        {
            m_Controller = m_Player.GetComponent<vp_FPController>();
        }
        if (m_Controller == null)
        {
            return false;
        }

        // get player camera
        if (m_Camera == null)
        {
            m_Camera = m_Player.GetComponentInChildren<vp_FPCamera>();
        }
        if (m_Camera == null)
        {
            return false;
        }

        if (m_WeaponHandler == null)
        {
            m_WeaponHandler = m_Player.GetComponentInChildren<vp_WeaponHandler>();
        }

        if (m_Audio == null)
        {
            m_Audio = m_Player.GetComponent<AudioSource>();
        }
        m_Player.Register(this);

        // The same interaction both picks up and releases, depending on the current grab state.
        if (!m_IsGrabbed)
        {
            StartGrab();
        }
        else
        {
            StopGrab();
        }

        m_Player.Interactable.Set(this);

        if (GrabStateCrosshair != null)
        {
            FPPlayer.Crosshair.Set(GrabStateCrosshair);
        }
        else
        {
            // Without a dedicated grab crosshair, a zero-size texture is set in its place.
            FPPlayer.Crosshair.Set(new Texture2D(0, 0));
        }

        return true;
    }

    protected override void Update()
    {
        // The base update runs first. onTheWall is then cleared, so only surfaces found later in
        // this frame count.
        base.Update();
        onTheWall = false;
        ThrowStrength = throwStrengthOverride;

        // Pulls the body toward a point 0.5 units below the current camera at a constant speed of
        // 5. The direction is normalised, so the speed does not depend on distance.
        if (isDragged)
        {
            GetComponent<Rigidbody>().velocity =
                (PlayerController.instance.GetCurrentCamera().transform.position-new Vector3(0,0.5f,0) - gameObject.transform.position).normalized*5;
        }

        // Applies a furniture parent recorded during shelf placement once the item is no longer
        // held. The item is reparented to the recorded collider, and the UniqueId of that
        // collider's parent's parent is stored as both furnitureParentId and parentName.
        // furnitureParent is then cleared so this runs only once.
        if (!m_IsGrabbed)
        {
            if (gameObject.GetComponent<ItemObject>() != null)
            {
                if (gameObject.GetComponent<ItemObject>().furnitureParent != null)
                {
                    transform.parent = gameObject.GetComponent<ItemObject>().furnitureParent.transform;
                    gameObject.GetComponent<ItemObject>().furnitureParentId = gameObject.GetComponent<ItemObject>().furnitureParent.transform.parent.GetComponent<UniqueId>().uniqueId;
                    gameObject.GetComponent<ItemObject>().furnitureParent = null;
                    gameObject.GetComponent<ItemObject>().parentName = gameObject.GetComponent<ItemObject>().furnitureParentId;
                }
            }
        }

        // Game over forces the held item to be released by sending StopInteraction to the player
        // object.
        if (holdingSomething && GameStatesController.state == GameStatesController.States.GameOver)
            PlayerController.instance.fpsObject.SendMessage("StopInteraction");


        // Wallpaper preview: a 2 unit ray from the camera against the House layer, ignoring
        // triggers, finds a wall element. The material is applied temporarily (false), and
        // onTheWall is set so the drop logic leaves the item alone.
        if (m_IsGrabbed && gameObject.GetComponent<ItemObject>().itemAsset.isWallpaper)
        {
            RaycastHit hitInfo;
            Ray ray = new Ray(PlayerController.instance.GetCurrentCamera().transform.position,
                PlayerController.instance.GetCurrentCamera().transform.forward);
            if (Physics.Raycast(ray, out hitInfo, 2, LayerMask.GetMask("House"), QueryTriggerInteraction.Ignore))
            {
                if(hitInfo.collider.GetComponent<HideoutWallElement>() != null)
                {
                    hitInfo.collider.GetComponent<HideoutWallElement>().SetTempMaterial(gameObject.GetComponent<ItemObject>().itemAsset.wallpaperMaterial, false);
                    onTheWall = true;
                    // The wallpaper is applied permanently only when it differs from the wall's
                    // current base material. This stops the same wallpaper from being consumed
                    // twice on one wall.
                    if (GameController.player.GetButtonDown("FunctionE") 
                        && hitInfo.collider.GetComponent<HideoutWallElement>().baseMaterial != gameObject.GetComponent<ItemObject>().itemAsset.wallpaperMaterial)
                    {
                        hitInfo.collider.GetComponent<HideoutWallElement>().SetTempMaterial(gameObject.GetComponent<ItemObject>().itemAsset.wallpaperMaterial, true);
                        Instantiate(GameController.instance.defaultStealSound, transform.position, transform.localRotation);
                        // One copy is taken from the inventory when the player owns one. Otherwise
                        // the held world object itself is used up: it is removed from the save,
                        // destroyed, released, and the save is written.
                        if (PlayerInventory.instance.GetAmountOf(gameObject.GetComponent<ItemObject>().itemAsset) >= 1)
                        {
                            PlayerInventory.instance.RemoveItemByAsset(gameObject.GetComponent<ItemObject>().itemAsset);
                        }
                        else
                        {
                            Debug.Log("setting to broken "+gameObject.GetComponent<UniqueId>().uniqueId);
                            SaveController.RemoveItemFromSave(gameObject.GetComponent<UniqueId>().uniqueId);
                            Destroy(gameObject);
                            StopGrab();
                            holdingSomething = false;
                            SaveController.Save();
                            PlayerController.instance.fpsObject.SendMessage("StopInteraction");
                        }
                    }
                }
            }
        }

        // Decorations and rotation-changing items are attached to the camera, so they follow the
        // view until a surface hit below snaps them off.
        if (m_IsGrabbed)
        {
            if (changeRotation || gameObject.GetComponent<ItemObject>().itemAsset.isWallPlaceble || gameObject.GetComponent<ItemObject>().itemAsset.isShelfPlaceble)
            {
                if (transform.parent == null)
                {
                    transform.parent = PlayerController.instance.fpCamera.transform;
                }
                RaycastHit hitInfo;
                // The wall placement ray is 2 units long, hits every layer (-1) and ignores
                // triggers. Only colliders tagged DecorWall accept the item.
                if (gameObject.GetComponent<ItemObject>() != null && gameObject.GetComponent<ItemObject>().itemAsset.isWallPlaceble && Physics.Raycast(PlayerController.instance.fpCamera.transform.position,
                    PlayerController.instance.fpCamera.transform.forward, out hitInfo, 2, -1, QueryTriggerInteraction.Ignore))
                {
                    if(hitInfo.collider.transform.gameObject.tag == "DecorWall")
                    {
                        placingSomething = true;
                        if (GameController.player.GetButtonDown("ScrollDown"))
                        {
                            tempRotation += 45;
                        }
                        if (GameController.player.GetButtonDown("ScrollUp"))
                        {
                            tempRotation -= 45;
                        }
                        onTheWall = true;
                        // Sits at the hit point, pushed out along the surface normal by
                        // decorOffset. For example, an offset of 0.05 places it 0.05 units off the
                        // wall. It is detached from the camera so it stays there, and it is
                        // reattached at the top of the next frame's branch.
                        gameObject.transform.position = hitInfo.point + hitInfo.normal * gameObject.GetComponent<ItemObject>().itemAsset.decorOffset;
                        transform.parent = null;
                        // Faces along the wall normal, then applies the asset's fixed
                        // decorRotation, then the player's scroll spin around decorUp.
                        transform.forward = hitInfo.normal;
                        
                        transform.Rotate(gameObject.GetComponent<ItemObject>().itemAsset.decorRotation);
                        transform.Rotate(gameObject.GetComponent<ItemObject>().itemAsset.decorUp, tempRotation);
                        PlayerController.instance.RefreshHelpKeys();
                    }
                    
                }

                if(gameObject.GetComponent<ItemObject>() != null && gameObject.GetComponent<ItemObject>().itemAsset.isShelfPlaceble)
                {
                    // The shelf ray is 4 units long. The hit must be tagged DecorFloor. Placement
                    // is refused only when both the held item and the surface's parent item are
                    // furniture.
                    if (Physics.Raycast(PlayerController.instance.fpCamera.transform.position,
                    PlayerController.instance.fpCamera.transform.forward, out hitInfo, 4, -1, QueryTriggerInteraction.Ignore))
                    {
                        if (hitInfo.collider.transform.gameObject.tag == "DecorFloor")
                        {
                            if (hitInfo.collider.transform.parent == null 
                                || hitInfo.collider.transform.parent.GetComponent<ItemObject>() == null
                                || !hitInfo.collider.transform.parent.GetComponent<ItemObject>().itemAsset.isFurniture
                                || !GetComponent<ItemObject>().itemAsset.isFurniture)
                            {
                                placingSomething = true;
                                if (GameController.player.GetButtonDown("ScrollDown"))
                                {
                                    tempRotation += 45;
                                }
                                if (GameController.player.GetButtonDown("ScrollUp"))
                                {
                                    tempRotation -= 45;
                                }
                                onTheWall = true;
                                // Lifted along the asset's decorUp axis by decorOffset, not along
                                // the hit normal. Rotation starts from the absolute decorRotation,
                                // so the surface's tilt is ignored.
                                gameObject.transform.position = hitInfo.point + gameObject.GetComponent<ItemObject>().itemAsset.decorUp * gameObject.GetComponent<ItemObject>().itemAsset.decorOffset;
                                transform.parent = null;
                                // A non-furniture item resting on furniture remembers that
                                // surface. The next Update without a grab parents it there.
                                if (!gameObject.GetComponent<ItemObject>().itemAsset.isFurniture
                                    && hitInfo.collider.gameObject.transform.parent != null
                                    && hitInfo.collider.gameObject.transform.parent.GetComponent<ItemObject>() != null
                                    && hitInfo.collider.gameObject.transform.parent.GetComponent<ItemObject>().itemAsset.isFurniture)
                                {
                                    gameObject.GetComponent<ItemObject>().furnitureParent = hitInfo.collider.gameObject;
                                }

                                transform.eulerAngles = gameObject.GetComponent<ItemObject>().itemAsset.decorRotation;
                                transform.Rotate(gameObject.GetComponent<ItemObject>().itemAsset.decorUp, tempRotation);
                                PlayerController.instance.RefreshHelpKeys();
                            }
                            else
                            {
                                // Furniture without a valid floor under the ray is marked blocked
                                // for another 0.4 seconds. For example, at time 10 it stays
                                // blocked until 10.4, and this keeps extending while the aim stays
                                // invalid.
                                if (gameObject.GetComponent<ItemObject>().itemAsset.isFurniture)
                                {
                                    onCollision = Time.time + 0.4f;
                                }
                            }
                        }
                        else if (gameObject.GetComponent<ItemObject>().itemAsset.isFurniture)
                        {
                            onCollision = Time.time + 0.4f;
                        }
                    }
                    else if (gameObject.GetComponent<ItemObject>().itemAsset.isFurniture)
                    {
                        onCollision = Time.time + 0.4f;
                    }
                }

                // When not snapped, the item keeps rotationToChange offset from the player's
                // current rotation.
                if (!onTheWall)
                {
                    transform.eulerAngles = rotationToChange + PlayerController.instance.GetPlayerRotationEuler();
                }

                // Blocked and not snapped: every child renderer fades to alpha 0.2.
                if (onCollision > Time.time && !onTheWall)
                {
                    MeshRenderer[] childrenObjectsMesh = gameObject.GetComponentsInChildren<MeshRenderer>();
                    foreach (MeshRenderer item in childrenObjectsMesh)
                    {
                        item.material.color = new Color(item.material.color.r, item.material.color.g, item.material.color.b, 0.2f);
                        item.material.ChangeRenderMode(StandardShaderUtils.BlendMode.Fade);
                    }
                }
                else
                {
                    // Otherwise the emission tint is black (no glow) while carried freely. When
                    // snapped it is green, or red while onCollisionOtherItem is in the future. The
                    // render mode returns to opaque.
                    MeshRenderer[] childrenObjectsMesh = gameObject.GetComponentsInChildren<MeshRenderer>();
                    foreach (MeshRenderer item in childrenObjectsMesh)
                    {
                        Color highlightColor = new Color(0f, 0, 0);
                        if (onTheWall)
                        {
                            if(onCollisionOtherItem > Time.time)
                                highlightColor = new Color(0.6f, 0.2f, 0.2f);
                            else
                                highlightColor = new Color(0.2f, 0.6f, 0.2f);
                        }
                        if (item != null)
                        {
                            item.material.EnableKeyword("_EMISSION");
                            item.material.SetColor("_EmissionColor", highlightColor);
                            item.material.SetTexture("_EmissionMap", null);
                        }
                        item.material.ChangeRenderMode(StandardShaderUtils.BlendMode.Opaque);
                    }
                }
            }
        }
    }

    protected override void UpdateInput()
    {
        // Pressing FunctionE with an empty left hand either does nothing here for a wallpaper
        // aimed at a wall, since Update applies it, or takes a small non-hold-only item that fits
        // into the inventory.
        if (GameController.player.GetButtonDown("FunctionE") && PlayerController.instance.holdingInLeftHand == null)
        {
            if (onTheWall && gameObject.GetComponent<ItemObject>() != null && gameObject.GetComponent<ItemObject>().itemAsset.isWallpaper)
            {
            }
            else if (gameObject.GetComponent<ItemObject>() != null && !gameObject.GetComponent<ItemObject>().itemAsset.isHoldOnly
                && !gameObject.GetComponent<ItemObject>().itemAsset.isBigItem
                && PlayerInventory.instance.CanAddItem(gameObject.GetComponent<ItemObject>().itemAsset))
            {
                LateDestroy();
            }
        }
        else
        {
            // In other frames, a small item that does not fit reports "Inventory full!" before the
            // base input handling runs.
            if (gameObject.GetComponent<ItemObject>() != null && !gameObject.GetComponent<ItemObject>().itemAsset.isBigItem
            && !PlayerInventory.instance.CanAddItem(gameObject.GetComponent<ItemObject>().itemAsset))
            {
                SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Inventory full!"));
            }
            base.UpdateInput();
        }
    }

    void LateGrab()
    {
        // Turns on the pull toward the camera that Update applies every frame.
        isDragged = true;
    }

    void LateDestroy()
    {
        // The branches are checked in order, so an item takes the first that matches: hold-only
        // goes to the left hand, then cash is earned, then a hint unlock, and finally a normal
        // inventory item. Cash and hint items are marked sold in the save before being destroyed.
        if (gameObject.GetComponent<ItemObject>().itemAsset.isHoldOnly)
        {
            PlayerController.instance.holdingInLeftHand = gameObject.GetComponent<ItemObject>().itemAsset;
            gameObject.GetComponent<ItemObject>().OnTaken();
            Destroy(gameObject);
        }
        else if (gameObject.GetComponent<ItemObject>().isCash)
        {
            PlayerInventory.instance.EarnCash(gameObject.GetComponent<ItemObject>().cashValue);
            NewStolenHud.instance.RaportNewItem(gameObject.GetComponent<ItemObject>().itemAsset.GetItemName());
            gameObject.GetComponent<ItemObject>().OnTaken();
            SaveController.SetToSold(gameObject.GetComponent<UniqueId>().uniqueId);
            Destroy(gameObject);
        }
        else if (gameObject.GetComponent<ItemObject>().unlocksHint != null)
        {
            gameObject.GetComponent<ItemObject>().unlocksHint.Discover(true);
            gameObject.GetComponent<ItemObject>().OnTaken();
            SaveController.SetToSold(gameObject.GetComponent<UniqueId>().uniqueId);
            Destroy(gameObject);
        }
        else
        {
            NewStolenHud.instance.RaportNewItem(gameObject.GetComponent<ItemObject>().itemAsset.GetItemName() +
                                                " [ " + gameObject.GetComponent<ItemObject>().itemAsset.weight + " ld ]");
            // The inventory receives the game object together with its durability, id and car
            // name, and destroys the object itself.
            PlayerInventory.instance.AddItemAndDestroy(
                gameObject.GetComponent<ItemObject>()
                    .itemAsset, gameObject.gameObject,
                gameObject.GetComponent<ItemObject>().durability,
                gameObject.GetComponent<UniqueId>().uniqueId, gameObject.GetComponent<ItemObject>().stealableCarName);
        }

        PlayerController.instance.RefreshHelpKeys();
    }

    protected override void StartGrab()
    {
        // A big item is detached from its house (parent name and house cleared), gets its big-item
        // collision spawned and marks the big-item tutorial known, all before the base grab
        // starts.
        if (gameObject.GetComponent<ItemObject>().itemAsset.isBigItem || gameObject.GetComponent<ItemObject>().tempBigItem)
        {
            gameObject.GetComponent<ItemObject>().parentName = String.Empty;
            gameObject.GetComponent<ItemObject>().parentHouse = null;
            
            gameObject.GetComponent<ItemObject>().SpawnBigItemCollision();
            GameController.instance.bigItemTutorial.isKnown = true;
            Debug.Log("start grab");
        }
        base.StartGrab();
        holdingSomething = true;
        if (Rigidbody != null)
        {
            // The held body stays non-kinematic so the base grab can move it physically.
            Rigidbody.isKinematic = false;

            if (gameObject.GetComponent<ItemObject>() != null)
            {
                if (gameObject.GetComponent<ItemObject>().itemAsset.isBigItem || gameObject.GetComponent<ItemObject>().tempBigItem)
                {
                    if (gameObject.GetComponent<ItemObject>().itemAsset.isFurniture)
                    {
                        // Furniture turns every child box collider into a trigger. For any big
                        // item, the first BoxCollider found becomes a trigger and its
                        // BigItemCollision is enabled. StopGrab undoes all of this.
                        BoxCollider[] childrenObjectsBoxes = GetComponentsInChildren<BoxCollider>();
                        foreach (BoxCollider item in childrenObjectsBoxes)
                        {
                            item.isTrigger = true;
                        }
                    }
                    
                    GetComponentInChildren<BoxCollider>().isTrigger = true;
                    GetComponentInChildren<BigItemCollision>().enabled = true;
                    // Aligns to the player immediately rather than waiting for the next Update.
                    if (changeRotation)
                    {
                        transform.eulerAngles = rotationToChange + PlayerController.instance.GetPlayerRotationEuler();
                    }
                }
            }
        }

        PlayerController.instance.RefreshHelpKeys();
    }

    protected override void StopGrab()
    {
        // A 2 unit ray from the camera against the House and Window layers, including triggers.
        // Hitting a JumpOverObject whose parent holds a DoorObject moves the item to one unit in
        // front of the camera along the player object's forward direction.
        LayerMask mask = LayerMask.GetMask("House", "Window");
        RaycastHit hitInfo;
        bool movedInFront = false;
        Debug.DrawRay(PlayerController.instance.fpCamera.transform.position, PlayerController.instance.fpCamera.transform.forward);
        if (Physics.Raycast(PlayerController.instance.fpCamera.transform.position,
                    PlayerController.instance.fpCamera.transform.forward, out hitInfo, 2, mask, QueryTriggerInteraction.Collide))
        {

            Debug.Log(hitInfo.transform.gameObject);
            if (hitInfo.collider.gameObject.GetComponent<JumpOverObject>() != null
                && hitInfo.collider.gameObject.transform.parent != null
                && hitInfo.collider.gameObject.transform.parent.gameObject.GetComponentInChildren<DoorObject>() != null)
            {
                Animation anim = hitInfo.collider.gameObject.GetComponentInChildren<Animation>();
                transform.position = PlayerController.instance.fpCamera.transform.position + PlayerController.instance.fpsObject.transform.forward;
                movedInFront = true;
                
                
            }
        }
        
        // A big item still marked blocked is kept in hand: returning here skips the base release
        // entirely. Being moved past a door or being snapped to a surface lifts this check.
        if (!movedInFront && onCollision > Time.time && !onTheWall)
        {
            if (gameObject.GetComponent<ItemObject>() != null)
            {
                if (gameObject.GetComponent<ItemObject>().itemAsset.isBigItem || gameObject.GetComponent<ItemObject>().tempBigItem)
                {
                    return;
                }
            }
            
        }

        // While the player's interactable is a wallpaper aimed at a wall, the press is left to
        // Update to apply the wallpaper, so nothing is dropped.
        if (m_Player.Interactable.Get() != null
            && m_Player.Interactable.Get().GetComponent<vp_ThiefGrab>() != null
            && m_Player.Interactable.Get().GetComponent<vp_ThiefGrab>().onTheWall
                && m_Player.Interactable.Get().GetComponent<ItemObject>().itemAsset.isWallpaper)
        {
            return;
        }

        // tempBigItem is cleared 0.1 seconds later through LateDrop, because the big-item cleanup
        // below still reads it.
        if (gameObject.GetComponent<ItemObject>().tempBigItem)
        {
            Invoke("LateDrop", 0.1f);
        }

        holdingSomething = false;
        base.StopGrab();
        if (Rigidbody != null)
        {
            GetComponent<Collider>().isTrigger = false;
            // A free drop falls under gravity. A snapped decoration loses its highlight and is
            // frozen kinematic, without gravity, where it was placed.
            if (!onTheWall)
            {
                Rigidbody.useGravity = true;
                Rigidbody.isKinematic = false;
            }
            else
            {
                DisableHighlightWall();
                Rigidbody.useGravity = false;
                Rigidbody.isKinematic = true;
            }
            
            if (gameObject.GetComponent<ItemObject>() != null)
            {
                if (gameObject.GetComponent<ItemObject>().itemAsset.isBigItem || gameObject.GetComponent<ItemObject>().tempBigItem)
                {
                    MeshRenderer[] childrenObjectsMesh = gameObject.GetComponentsInChildren<MeshRenderer>();
                    // The big-item restore runs only when a BigItemCollision exists. It turns
                    // colliders back into solid colliders, and re-enables renderers and switches
                    // them back to opaque after any fading.
                    if (GetComponentInChildren<BigItemCollision>() != null)
                    {
                        GetComponentInChildren<BigItemCollision>().enabled = false;

                        if (gameObject.GetComponent<ItemObject>().itemAsset.isFurniture)
                        {
                            BoxCollider[] childrenObjectsBoxes = GetComponentsInChildren<BoxCollider>();
                            foreach (BoxCollider item in childrenObjectsBoxes)
                            {
                                item.isTrigger = false;
                            }
                        }
                        
                        GetComponentInChildren<BoxCollider>().isTrigger = false;

                        foreach (MeshRenderer item in childrenObjectsMesh)
                        {
                            item.enabled = true;
                            item.material.ChangeRenderMode(StandardShaderUtils.BlendMode.Opaque);
                        }
                    }
                }
            }

           
        }

        PlayerController.instance.RefreshHelpKeys();
    }

    private void DisableHighlightWall()
    {
        // Gives the same neutral result as Update's unsnapped branch: black emission, no emission
        // map, opaque mode.
        MeshRenderer[] childrenObjectsMesh = gameObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer item in childrenObjectsMesh)
        {
            Color highlightColor = new Color(0f, 0, 0);
            if (item != null)
            {
                item.material.EnableKeyword("_EMISSION");
                item.material.SetColor("_EmissionColor", highlightColor);
                item.material.SetTexture("_EmissionMap", null);
            }
            item.material.ChangeRenderMode(StandardShaderUtils.BlendMode.Opaque);
        }
    }

    void LateDrop()
    {
        // Ends the temporary big-item status that StopGrab scheduled. From then on, TryInteract
        // rejects the item unless its asset is big.
        gameObject.GetComponent<ItemObject>().tempBigItem = false;
        Debug.Log("stop inter");
    }
}
