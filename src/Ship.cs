/*
 * Holds the ship's health, regenerates it on a timer, and destroys the ship once incoming Damage
 * messages bring it below 1.
 */
using UnityEngine;

public class Ship : MonoBehaviour
{
    public float maxHealth = 2000f;
    public float currentHealth = 20f;
    public float regenHealtTimeScale = 1f;
    float regenHealtTime;
    private void Update()
    {
        RegenHealth();
    }
    void RegenHealth()
    {
        if (Time.time > regenHealtTime)
        {
            regenHealtTime = Time.time + regenHealtTimeScale;
            // Adds 20 health every regenHealtTimeScale seconds, up to maxHealth; with 1, that is 20 per second.
            currentHealth = System.Math.Min(currentHealth + 20f, maxHealth);
        }
    }
    public void Damage(int _damage)
    {
        currentHealth -= _damage;
        // Starting from 20 health, a single 50-damage hit leaves -30 and destroys the ship.
        if(currentHealth < 1f)
        {
            Dead();
        }
    }
    void Dead()
    {
        Destroy(gameObject);
    }
}
