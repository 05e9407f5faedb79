/*
 * Creates on-screen indicators that follow target GameObjects, picking one of three prefabs by
 * type, parenting each under this HUD and keeping it in a list. A lazily found singleton gives
 * access to the HUD.
 */
using UnityEngine;
using System.Collections.Generic;

public class IndicatorsHud : MonoBehaviour
{
    /// <summary>
    /// Chooses the prefab that AddIndicator instantiates.
    /// </summary>
    public enum IndicatorType { Standard, Police, Item };
    public GameObject indicatorPrefab, policeIndicatorPrefab, itemIndicatorPrefab, maskObject;
    [HideInInspector]
    public List<Indicator> indicators = new List<Indicator>();

    private void Start()
    {

    }

    private void Update()
    {

    }


    public Indicator AddIndicator(GameObject parentObject)
    {
        return AddIndicator(parentObject, IndicatorType.Standard);
    }

    /// <summary>
    /// Spawns at the HUD's position and rotation. The indicator is given both maskObject and this
    /// object as possible parents, then parented here with its local scale reset to 1.
    /// </summary>
    public Indicator AddIndicator(GameObject parentObject, IndicatorType iType)
    {
        Indicator indicator = null;
        if (iType == IndicatorType.Standard)
        {
            indicator = Instantiate(indicatorPrefab, this.transform.position, this.transform.rotation).GetComponent<Indicator>();
        }
        if (iType == IndicatorType.Police)
        {
            indicator = Instantiate(policeIndicatorPrefab, this.transform.position, this.transform.rotation).GetComponent<Indicator>();
        }
        if (iType == IndicatorType.Item)
        {
            indicator = Instantiate(itemIndicatorPrefab, this.transform.position, this.transform.rotation).GetComponent<Indicator>();
        }
        indicator.iType = iType;
        
        indicator.maskedParent = maskObject;
        indicator.unmaskedParent = gameObject;
        indicator.gameObject.transform.SetParent(transform);
        indicator.targetGameObject = parentObject;
        indicator.gameObject.transform.localScale = new Vector3(1, 1, 1);
        indicators.Add(indicator);


        return indicator;
    }

    private static IndicatorsHud _instance;

    /// <summary>
    /// Found with FindObjectOfType on first access and cached. While no IndicatorsHud exists it
    /// returns null.
    /// </summary>
    public static IndicatorsHud instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<IndicatorsHud>();
            }

            return _instance;
        }
    }
}
