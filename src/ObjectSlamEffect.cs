/*
 * Spawns a copy of hitParticles at the object's position whenever its rigidbody loses more than
 * hitSpeed of linear or angular speed between two physics steps, up to four times. It stays idle
 * until SetHitParticles supplies the effect object.
 */
using UnityEngine;

public class ObjectSlamEffect : MonoBehaviour
{

    private GameObject hitParticles;
    private int hitCount;
    private Vector3 lastAngleVelocity = new Vector3();
    private Vector3 lastVelocity = new Vector3();
    private float hitSpeed = 40f;


    private void Start()
    {
    }

    private void SetHitParticles(GameObject newEffect)
    {
        hitParticles = newEffect;
    }

    private void FixedUpdate()
    {
        // The hitCount check limits each object to four effects.
        if (hitParticles != null && hitCount < 4)
        {
            Vector3 currentVelocity = gameObject.rigidbody.velocity;
            Vector3 currentAngleVelocity = gameObject.rigidbody.angularVelocity;


            float velocityMagnitude = currentVelocity.magnitude;
            float lastVelocityMagnitude = lastVelocity.magnitude;
            float angleMagnitude = currentAngleVelocity.magnitude;
            float lastAngleMagnitude = lastAngleVelocity.magnitude;

            // Only a drop in speed counts. For example, going from 50 to 5 is a drop of 45, which
            // exceeds 40 and spawns an effect. Because the angular test is an else, one step
            // spawns at most one effect.
            if (lastVelocityMagnitude - velocityMagnitude > hitSpeed)
            {
                Instantiate(hitParticles, gameObject.transform.position, new Quaternion());
                hitCount++;
            }
            else if (lastAngleMagnitude - angleMagnitude > hitSpeed)
            {
                Instantiate(hitParticles, gameObject.transform.position, new Quaternion());
                hitCount++;
            }


            // Stored every step, so each comparison is between consecutive physics steps.
            lastAngleVelocity = currentAngleVelocity;
            lastVelocity = currentVelocity;
        }



    }
}
