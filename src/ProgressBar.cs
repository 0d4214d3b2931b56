/*
 * Draws a red health bar or, when healthBar is false, a blue energy bar above it at the bottom
 * left, filled by the matching fraction from healthController. A shield icon shows while the
 * energy shield is on. Drawing stops for good once GameOver runs.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    public HeroHealthController healthController;
    public Texture foregroundTexture;
    public Texture backgroundTexture;
    public Texture shieldImage;
    public bool healthBar;
    private bool gameOver;

    private void OnGUI()
    {
        if (!gameOver)
        {
            // The bar spans from x = 10 to 50 short of mid-screen and sits 6 px above the bottom
            // edge.
            Rect position = new Rect(10f, Screen.height - 6 - backgroundTexture.height, Screen.width / 2 - 10 - 40, backgroundTexture.height);
            GUI.color = Color.red;
            float normalized = healthController.normalizedHealth;
            if (!healthBar)
            {
                // The energy bar sits one bar height plus 6 px above the health bar, and the
                // shield icon goes further up.
                position.y = position.y - 6 - backgroundTexture.height;
                GUI.color = Color.blue;
                normalized = healthController.normalizedEnergy;
                if (healthController.energyShieldOn)
                {
                    GUI.DrawTexture(new Rect(10, position.y - 46 - backgroundTexture.height, 60f, 60f), shieldImage);
                }
            }
            GUI.DrawTexture(position, backgroundTexture);
            // Only the foreground width shrinks. For example, 350 px at 0.4 fills 140 px over the
            // full-width background.
            position.width *= normalized;
            GUI.DrawTexture(position, foregroundTexture);
            // Resets the tint so later GUI drawing is not coloured.
            GUI.color = Color.white;
        }
    }

    private void GameOver()
    {

        gameOver = true;
    }
}
