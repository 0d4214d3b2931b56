/*
 * Sets the material colour of every object in coloredObjects to newColor once, at Start.
 */
using UnityEngine;

public class RobotColoring : MonoBehaviour
{


    public GameObject[] coloredObjects;
    public Color newColor = Color.grey;

    private void Start()
    {
        for (int i = 0; i < coloredObjects.Length; i++)
        {
            coloredObjects[i].renderer.material.color = newColor;
        }


    }
}
