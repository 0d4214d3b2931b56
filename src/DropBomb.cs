/*
 * Fire stores the damage. On the first collision, the bomb spawns the explosion prefab if one is
 * set, passes the damage through Explode and destroys itself.
 */
using UnityEngine;

public class DropBomb : MonoBehaviour {
    
    int damage;
    public GameObject explosion;
    
    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    
    }
    
    void Fire(int newDamage){
        damage = newDamage;
    }

    void OnCollisionEnter () {
        if (explosion) {
            GameObject newExplosion = Instantiate (explosion, gameObject.transform.position, Quaternion.identity) as GameObject;
            newExplosion.SendMessage ("Explode", damage);
        }
        Destroy (gameObject);
    }
}
