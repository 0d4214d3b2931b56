/*
 * Stretches and turns the object so it spans from where it stands to a target point when Fire
 * runs, then each frame scrolls the texture of every child renderer and blends their tint through
 * laserColors until laserTime has passed and the object destroys itself. Fire has to run before
 * Update does anything, because it sets shotFired and fills allRenderers. Timing uses the scaled
 * frame time, so a paused game also freezes the shot.
 */
using UnityEngine;

public class LaserShotCylinder : MonoBehaviour
{
    private Vector3 startLocation;
    private Vector3 endLocation;

    public Color[] laserColors = new Color[] { Color.white };
    public float laserTime = 1f;
    private float startTime;
    public float laserWidth = 2f;
    private float laserLength = 1f;
    private bool shotFired;

    private Renderer [] allRenderers;

    void Start()
    {

    }

    /// <summary>
    /// Moves the object to the midpoint between its old position and newLocation. LookAt aims local
    /// z at the target, and the 90 degree turn about y then lays local x along the shot line. That
    /// is why length goes into scale x below.
    /// </summary>
    void Fire(Vector3 newLocation)
    {

        startLocation = gameObject.transform.position;
        endLocation = newLocation;
        gameObject.transform.position = Vector3.Lerp(startLocation, endLocation, .5f);
        gameObject.transform.LookAt(endLocation);
        gameObject.transform.Rotate(new Vector3(0, 90, 0));

        //set scale by starting and stopping point
        Vector3 newScale = gameObject.transform.localScale;
        newScale.y = laserWidth;
        newScale.z = laserWidth;
        // The x scale is half the distance between the points. For example, points 10 units apart
        // give x = 5, and the width stays laserWidth on y and z.
        newScale.x = (startLocation - endLocation).magnitude / 2f;
        laserLength = newScale.x;
        gameObject.transform.localScale = newScale;
        shotFired = true;
        allRenderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < allRenderers.Length; i++)
        {
            // Tiles the texture along its second axis in proportion to length, so a scale x of 50
            // gives a texture scale of 0.5 and the pattern does not stretch with the shot.
            allRenderers[i].material.mainTextureScale = new Vector2(1f, laserLength / 100f);
            // The shot starts with the first colour, and Update then blends onward from it.
            allRenderers[i].material.SetColor("_TintColor", laserColors[0]);
        }

    }

    void Update()
    {
        // Nothing runs until Fire has set allRenderers, so an unfired instance never touches its
        // renderers.
        if (shotFired)
        {
            //start timer for shot
            startTime += Time.deltaTime;



            //destroy when time is over
            if (startTime >= laserTime)
            {
                // Destroy takes effect at the end of the frame, so the colour and scroll updates
                // below still run once on the final frame.
                Destroy(gameObject);
            }

            //color range
            float colorRange = (startTime / laserTime);
            // Maps elapsed time onto colour indices. With three colours and laserTime 1, at
            // startTime 0.25 colorRange is 0.5, so lower is 0 and upper is 1. The blend factor is
            // then (0.5 - 0) * 1.2 = 0.6. Color.Lerp clamps the factor to 1, so the 1.2 makes each
            // step reach its upper colour a little before the index moves on.
            colorRange *= laserColors.Length - 1;
            int lowerColor = (int)Mathf.Floor(colorRange);
            int upperColor = (int)Mathf.Ceil(colorRange);
            // Once startTime overshoots laserTime, both can pass the last index.
            lowerColor = Mathf.Min(lowerColor, laserColors.Length - 1);
            if (upperColor > laserColors.Length - 1)
            {
                upperColor = laserColors.Length - 1;
            }
            Color currentColor = Color.Lerp(laserColors[lowerColor], laserColors[upperColor], (colorRange - lowerColor) * 1.2f);

            for (int i = 0; i < allRenderers.Length; i++)
            {
                //texture scrolling
                allRenderers[i].material.mainTextureOffset = new Vector2(0, -Time.time * 2);
                allRenderers[i].material.SetColor("_TintColor", currentColor);
            }
        }
    }
}
