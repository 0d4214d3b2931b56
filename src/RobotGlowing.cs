/*
 * Moves currentTimer back and forth between 0 and blinkTime and sets every GlowingObjects material
 * to the matching blend of startColor and endColor each frame. SetStartColor and SetEndColor swap
 * the end colours while it runs.
 */
using System;
using UnityEngine;

public class RobotGlowing : MonoBehaviour
{


    public GameObject[] GlowingObjects;
    public Color startColor = Color.blue;
    public Color endColor = Color.black;
    public float blinkTime = 1;
    private float currentTimer;
    private bool toEnd = true;

    void Start()
    {

        // Adds a random offset between -0.25 and +0.25 s. For example, a value of 0.9 gives +0.2.
        // This way separate instances blink out of step.
        blinkTime += (UnityEngine.Random.value - .5f) / 2f;
    }

    void Update()
    {
        if (toEnd)
        {
            if (currentTimer < blinkTime)
            {
                currentTimer += Time.deltaTime;
            }
            else
            {
                // Clamps at the bound and reverses, so the colour holds for one frame at each end.
                currentTimer = blinkTime;
                toEnd = false;
            }
        }
        else
        {
            if (currentTimer > 0f)
            {
                currentTimer -= Time.deltaTime;
            }
            else
            {
                currentTimer = 0f;
                toEnd = true;
            }



        }

        // A ratio of 0 gives startColor and 1 gives endColor.
        Color newColor = Color.Lerp(startColor, endColor, currentTimer / blinkTime);

        for (int i = 0; i < GlowingObjects.Length; i++)
        {

            GlowingObjects[i].renderer.material.color = newColor;
        }

    }

    void SetStartColor(Color newColor)
    {
        startColor = newColor;
    }
    void SetEndColor(Color newColor)
    {
        endColor = newColor;
    }
}
