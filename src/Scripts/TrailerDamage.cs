/*
 * Applies one point of damage to the current car when this trailer hits anything not tagged
 * "FloorTriger" or "Car", then ignores further hits until Update has counted down damageInterval
 * seconds.
 */
using UnityEngine;

public class TrailerDamage : MonoBehaviour
{
    public float damageInterval = 0.5f;
    float damageTimer = 0.0f;
    private bool gotDamage = false;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "FloorTriger")
            return;
        
        if (!gotDamage && collision.gameObject.tag != "Car")
        {
            gotDamage = true;
            damageTimer = damageInterval;
            GameManager.instance.currentCar.SetDamage(1);

        }
    }

    void Update()
    {
        if (gotDamage)
        {
            damageTimer -= Time.deltaTime;
            if (damageTimer <= 0.0f)
            {
                damageTimer = damageInterval;
                gotDamage = false;
            }
        }

    }
}
