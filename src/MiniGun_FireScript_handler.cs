/*
 * Aims and fires the minigun in each LateUpdate by line-casting from startPosition to the first
 * child. A hit on an Enemy-tagged object plays the gun animation and locks on after a 0.5-second
 * scan. While locked, it spins the barrel, turns on the tracer and muzzle mesh, chains shell
 * spawns and reports the enemy through GunBulletsFired. A hit on anything else clears the lock and
 * switches the effects off; when the line hits nothing, the state from the last hit stays.
 * fireButton_State feeds the firing flags.
 */
using UnityEngine;
using System.Collections;

public class MiniGun_FireScript_Handler : MonoBehaviour {

    public delegate void BulletsFired(GameObject enemy);
    public static event BulletsFired GunBulletsFired;

    public delegate void ChangeYAxis(int minY, int maxY);

    public static event ChangeYAxis SetYAxis;

    public string enemyTag;

    public string envTag;

    RaycastHit hit;

    public GameObject miniGun_FrontSideRotator;

    public GameObject emptyShellSpawn_location;
    public GameObject emptyshells;

    public GameObject bulletTracer;
    

    public float customFire_delay;
    public float barrelRotationSpeed;
    public bool firing;
    public bool stopping;

    ParticleSystem pst;

    public bool gunStartFiring;
    bool once = false;

    public Transform startPosition;

    void Start()
    {
        
        pst = bulletTracer.GetComponent<ParticleSystem>();
    }

    public GameObject scanner;
    public GameObject targetLocked;

    public GameObject greenCrossHair;
    public GameObject redCrossHair;

    /// <summary>
    /// Shows the scanner for half a second, then marks the target locked; onceAgain is cleared here
    /// and in the reset branch so a new scan can start later.
    /// </summary>
    IEnumerator scanTarget()
    {
        scanner.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        scanner.SetActive(false);
        targetLocked.SetActive(true);
        onceAgain = false;
        isTargetLocked = true;


    }

    public ShakeCamera cam;

    public Material playerMat;

    Color temp;

    /// <summary>
    /// Starts a 0.03 shake only when none is running, and turns the firing sound on.
    /// </summary>
    public void FiringEffectClick()
    {
        if (cam.isShakeRunning == false)
        {
            cam.shakeIntensity = 0.03f;
            cam.DoShake();
        }
        SoundManager.instance.SetMiniGunFiredSound(true);

        

    }

    /// <summary>
    /// Sends a zero-intensity shake when none is running, and turns the firing sound off.
    /// </summary>
    public void FiringEffectUnClick()
    {
        if (cam.isShakeRunning == false)
        {
            cam.shakeIntensity = 0f;
            cam.DoShake();
        }
        SoundManager.instance.SetMiniGunFiredSound(false);
    }


    bool isTargetLocked = false;
    bool onceAgain = false;

    public GameObject gun_object;

    void LateUpdate()
    {
        if (Physics.Linecast(startPosition.position, gameObject.transform.GetChild(0).position, out hit))
        {
            // The tag checked is the literal "Enemy", not the enemyTag field.
            if(hit.transform.CompareTag("Enemy"))
            {
	            	gun_object.GetComponent<Animation> ().Play ();
					if (isTargetLocked) {
	                    greenCrossHair.SetActive(false);
	                    redCrossHair.SetActive(true);
	                    fireBarrel_Rotation();
	                    // once lets only one shell-spawn chain run; the reset branch and the chain's end clear it.
	                    if (!once)
	                    {
	                    	once = true;
	                    	StartCoroutine("spawnEmptyBullets");
	                    }
	
	                    ParticleSystem.EmissionModule em = pst.emission;
	                    em.enabled = true;
	
	                    miniGun_FrontSideRotator.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
	
	                    
	
	                    ApplyDamage(hit.transform.gameObject);
	                }
	                else
	                {
	                    // onceAgain keeps a single scan running while the enemy stays under the
	                    // line.
	                    if (!onceAgain)
	                    {
	                        onceAgain = true;
	                       
	                        StartCoroutine("scanTarget");
	                    }
	                   
	                }
            } 
            else
            {
                greenCrossHair.SetActive(true);
                redCrossHair.SetActive(false);
                
                // reset miniGun
                isTargetLocked = false;
                // Stopping the scan by name works because it was started by name.
                StopCoroutine("scanTarget");
                scanner.SetActive(false);
                targetLocked.SetActive(false);
                onceAgain = false;
                once = false;
				SoundManager.instance.SetMiniGunFiredSound (false);
                miniGun_FrontSideRotator.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                ParticleSystem.EmissionModule em = pst.emission;
                em.enabled = false;
                gun_object.GetComponent<Animation> ().Stop ();
            }
            
        }

        // These copies are made after ApplyDamage, so ApplyDamage in the current frame sees
        // stopping as set by the previous LateUpdate.
        firing = gunStartFiring;
        stopping = !gunStartFiring;
        Debug.DrawLine(startPosition.position, gameObject.transform.GetChild(0).position, Color.red);
    }
    /// <summary>
    /// Spawns a shell every 0.1s while firing; the chain stops on the first tick where firing is
    /// false and lets the next locked frame start a new one.
    /// </summary>
    IEnumerator spawnEmptyBullets()
    {
        yield return new WaitForSeconds(0.1f);
        if (firing)
        {
            Instantiate(emptyshells, emptyShellSpawn_location.transform.position, emptyShellSpawn_location.transform.rotation);
            StartCoroutine("spawnEmptyBullets");
        }
        else
        {
            once = false;
        }
        
    }

	public void fireButton_State(bool isPressed){
		gunStartFiring = isPressed;
	}

    /// <summary>
    /// Reports the enemy only while stopping is false, meaning the fire button was held; with no
    /// listeners nothing happens.
    /// </summary>
    void ApplyDamage(GameObject enemyObject)
    {
        if (!stopping)
        {
            if (GunBulletsFired != null)
            {
                GunBulletsFired(enemyObject);
            }
        }

    }
    /// <summary>
    /// barrelRotationSpeed is degrees per second around z; e.g. 720 at 60 frames per second turns
    /// 12 degrees a frame.
    /// </summary>
    void fireBarrel_Rotation()
    {
        miniGun_FrontSideRotator.transform.Rotate(0, 0, barrelRotationSpeed * Time.deltaTime);
    }
}
