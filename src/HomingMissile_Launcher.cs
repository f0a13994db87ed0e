/*
 * Drives a spawned rocket that flies straight toward the object tagged "Target", explodes on its
 * first collision and removes itself. On Start it looks up the scene objects it needs by tag and
 * picks the enemy nearest the launcher, or the distraction object when there are no enemies. When
 * it hits an enemy it raises RocketFired with that enemy and this rocket, so subscribers can apply
 * the damage. The rocket is destroyed one second after hitting something, or after four seconds in
 * any case.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HomingMissile_Launcher : MonoBehaviour
{
    public delegate void RocketLauncherFired(GameObject enemy, HomingMissile_Launcher referenceObject);
    public static event RocketLauncherFired RocketFired;

    public GameObject closestTarget;
    public GameObject rocketLauncher;
    public GameObject explosion;
    public GameObject noTarget;
    public GameObject target;
    public GameObject newSpawn;

    private GameObject closestEnemy;
    public GameObject[] enemiesInScene;
    public float velocity;
    private Vector3 vDirection;
    public bool enemyFound;

    bool followTarget = true;

    private RaycastHit hit;

    /// <summary>
    /// Tag lookups happen once, at spawn, so enemies that appear later are not seen by this rocket.
    /// </summary>
    private void Start()
    {
        enemiesInScene = GameObject.FindGameObjectsWithTag("Enemy");
        rocketLauncher = GameObject.FindWithTag("Launcher");
        noTarget = GameObject.FindGameObjectWithTag("RocketDistraction");
        target = GameObject.FindGameObjectWithTag("Target");
        fireRocket();

        StartCoroutine(DestroyDelay());
    }

    private void LateUpdate()
    {
        // The linecast result is only logged and does not affect the flight.
        if (Physics.Linecast(rocketLauncher.transform.position, target.transform.position, out hit))
        {
            Debug.Log("blocked");
        }

        if (followTarget)
        {
            if (target != null)
            {
                transform.LookAt(target.transform);
                // Each frame the rocket turns toward the target and moves velocity world units
                // along its new forward direction. The step is per frame, not per second, so the
                // real speed depends on the frame rate.
                transform.position = transform.position + (velocity * transform.forward);
            }
        }
    }

    void onCompletePart1()
    {
        // Moves the rocket to closestTarget's position over 0.3 seconds using iTween.
        transform.LookAt(closestTarget.transform);
        iTween.MoveTo(gameObject, iTween.Hash("x", closestTarget.transform.position.x, "y", closestTarget.transform.position.y, "z", closestTarget.transform.position.z, "time", 0.3f));
    }

    void fireRocket()
    {
        // Only the first array entry is checked for null. An empty array sends the rocket's
        // closest target to the distraction object.
        if(enemiesInScene.Length > 0 && enemiesInScene[0] != null)
        {
            closestTarget = findClosestTarget();
            enemyFound = true;
        }
        else
        {
            closestTarget = noTarget;
        }
        
        
    }
    /// <summary>
    /// Compares squared distances to avoid square roots; the order is the same as with real
    /// distances. For example, enemies 3 and 4 units away compare as 9 and 16, so the first one
    /// wins. On a tie the earlier array entry is kept.
    /// </summary>
    GameObject findClosestTarget()
    {
        float closestDistance = Mathf.Infinity;
        for (int i = 0; i < enemiesInScene.Length; i++)
        {
            Vector3 displacement = enemiesInScene[i].transform.position - rocketLauncher.transform.position;
            float distance = displacement.sqrMagnitude;
            if (distance < closestDistance)
            {
                closestEnemy = enemiesInScene[i];
                closestDistance = distance;
            }
        }
        return closestEnemy;
    }

    private void OnCollisionEnter(Collision col)
    {
        // Following stops on any contact, so the rocket no longer steers during the one second
        // before it is destroyed.
        followTarget = false;
        
        if (col.transform.CompareTag("Enemy"))
        {
            col.transform.GetComponent<AddForceEnemy>().isForce = true;
            // Child index 7 of the enemy's transform is switched on. This relies on the enemy
            // prefab's child order.
            col.transform.GetChild(7).gameObject.SetActive(true);
            ApplyDamage(col.transform.gameObject);
            CreateExplosion();
        }
        else
        {
            CreateExplosion();
        }
    }

    void ApplyDamage(GameObject enemy)
    {
        if(RocketFired != null)
        RocketFired(enemy, this);
    }

    void CreateExplosion()
    {
        GetComponent<AudioSource>().Play();
        GameObject exp = Instantiate(explosion, transform.position, transform.rotation) as GameObject;
        // The rocket's visible body (child 0) is hidden at once, while the object itself lives for
        // one more second so its AudioSource can keep playing. The explosion instance is removed
        // after two seconds.
        gameObject.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
        Destroy(exp, 2);
        Destroy(gameObject, 1);
    }

    public void DestroyGameobject()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Four-second lifetime limit, so a rocket that never hits anything is still removed.
    /// </summary>
    IEnumerator DestroyDelay()
    {
        yield return new WaitForSeconds(4);
        Destroy(this.gameObject);
    }
}
