/*
 * On start picks one random material from colorMaterials and writes it into the listed slot of
 * each listed renderer, so every listed part gets the same colour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CarColorPicker : MonoBehaviour
{

    [SerializeField]
    private List<renderStruct> objectsToChange;


    [Serializable]
    public class renderStruct
    {
        public Renderer renderer;
        public int matPosition;
    }


    [SerializeField]
    private Material[] colorMaterials;
    private Material[] carMaterials;

    private int randColor;

   void Start()
    {

        // The integer Random.Range excludes its upper bound, giving an index from 0 to Length-1;
        // colorMaterials must not be empty.
        randColor = UnityEngine.Random.Range(0, colorMaterials.Length);
        foreach (renderStruct r in objectsToChange)
        {
            // Renderer.materials returns a copy of the array, so the changed array has to be
            // assigned back.
            carMaterials = r.renderer.materials;

            var matPos = r.matPosition;

            carMaterials[matPos] = colorMaterials[randColor];

            r.renderer.materials = carMaterials;


        }


    }

}
