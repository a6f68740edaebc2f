/*
 * Drives one zombie. On enable it picks a random body and accessories, then wanders between
 * objects tagged "Path" and idles for a random time at each one. A player inside its trigger makes
 * it run to a random path point and cry for help. Die plays the death animation and hides the
 * parent object three seconds later. The agent, animator and collider are looked up on this object
 * or its parents.
 */
using System;
using UnityEngine;

/// <summary>
/// Zombie ine atanarak AI davranışını kontrol eder.
/// </summary>
public class EnemyActivator : MonoBehaviour {

    private Transform[] paths;
    private NavMeshAgent agent;
    private Animator anim;
    private bool moving;
    private float remaining;
    private int randomPath;
    private float idleTime;
    /// <summary>
    /// Seconds to idle before the next wander. It starts at 3 and is rerolled to a value between 3
    /// and 10 each time a walk begins.
    /// </summary>
    private float waitToWalk = 3;
    /// <summary>
    /// Set on the first player contact so the run starts only once. It is cleared when the zombie
    /// reaches a point and goes idle.
    /// </summary>
    private bool enemyIn;
    private CapsuleCollider col;
    private int randomInt;

    public GameObject[] bodies;
    public GameObject ponnyTail;
    public GameObject[] hats;
    private AudioSource sounder;
    public AudioClip[] helpSounds;
    private bool canHelpSound = true;
    /// <summary>
    /// Zombie ine çağırım yapan ses dosyaları için kullanılır
    /// </summary>
    void Awake()
    {
        sounder = GetComponent<AudioSource>();
        agent = GetComponentInParent<NavMeshAgent>();
        anim = GetComponentInParent<Animator>();
        // Collected once; SetRandomPath needs at least one object tagged Path.
        GameObject[] pathsTemp = GameObject.FindGameObjectsWithTag("Path");
        paths = new Transform[pathsTemp.Length];
        for (int i = 0; i < pathsTemp.Length; i++)
        {
            paths[i] = pathsTemp[i].transform;
        }
        col = GetComponentInParent<CapsuleCollider>(); 

    }

    void OnEnable()
    {
        SetBody();
        col.enabled = true;
    }
    /// <summary>
    /// Aktif ederilen zombie nin vücüd ve dekorasyon elemanlarını şanslara göre aktif eder.
    /// </summary>
    private void SetBody()
    {
        //Önce bodyi kapat
        foreach (GameObject gb in bodies)
        {
            gb.SetActive(false);
        }
        //Önce şapkayı kapat
        foreach (GameObject hat in hats)
        {
            hat.SetActive(false);
        }
        //Önce pony tail ı kapat
        ponnyTail.SetActive(false);
        // Integer Range excludes the max, so randomInt is 0 to 3. A roll of 0 gives body 0, a roll
        // of 1 gives body 1 or 2, and 2 or 3 (half the time) give body 3, 4 or 5. PlayHelpSoundI
        // reads randomInt to pick the voice.
        randomInt = UnityEngine.Random.Range(0, 4);
        switch (randomInt){
            case 0:
                bodies[0].SetActive(true);
                SetHat();
                break;
            case 1:
                bodies[UnityEngine.Random.Range(1, 3)].SetActive(true);
                if (UnityEngine.Random.value > 0.5f) {
                    ponnyTail.SetActive(true);
                }else {
                    //saç
                    hats[(int)UnityEngine.Random.Range(3, 5)].SetActive(true);
                }
                break;
            default:
                bodies[UnityEngine.Random.Range(3, 6)].SetActive(true);
                SetHat();
                break;
        }
    }
    private void SetHat()
    {
        // About a 30% chance of one of hats 0 to 2.
        if (UnityEngine.Random.value > 0.7f)
        {
            hats[UnityEngine.Random.Range(0, 3)].SetActive(true);
        }
    }
    void Update()
    {
        //Eğer path noktasına yaklaştıysa dinlenmesine karar ver
        if (moving) {
            // Stops within the random distance of 1 to 5 rolled in SetRandomPath. Setting the
            // destination to the parent's own position halts the agent.
            if (agent.remainingDistance < remaining)
            {
                moving = false;
                anim.SetTrigger("Idle");
                agent.SetDestination(transform.parent.position);
                enemyIn = false;
                idleTime = 0f;
            }
       
        }else
        {
            idleTime += Time.deltaTime;
            if (idleTime > waitToWalk) {
                SetRandomPath();
                anim.SetTrigger("Walk");
                agent.speed = UnityEngine.Random.Range(1f, 3f);
                waitToWalk = UnityEngine.Random.Range(3f, 10f);
                idleTime = 0f;
            }
            // Switches back to moving only once the agent has more than 1 unit left, which covers
            // both a wander started above and a run started from OnTriggerStay.
            if(agent.remainingDistance > 1) {
                moving = true;
            }
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (!enemyIn && other.tag == "Player") {
            enemyIn = true;
            SetPath();
        }
    }
    void SetPath()
    {
        // Delays the cry by a random 0 to 1 second. Die cancels it if the zombie dies first.
        Invoke("PlayHelpSoundI", UnityEngine.Random.value);
        agent.speed = UnityEngine.Random.Range(3f, 6f);
        anim.SetTrigger("Run");
        SetRandomPath();
    }
    void PlayHelpSoundI() {
        // A body roll of 1 selects helpSounds 3 to 4, and every other roll selects helpSounds 0 to
        // 2.
        PlayHelpSound(randomInt != 1);
    }
    /// <summary>
    /// Zombie nin bulanabileceği path noktlarını alarak gideceği yolu bulur
    /// </summary>
    void SetRandomPath()
    {
        randomPath = UnityEngine.Random.Range(0, paths.Length);
        agent.SetDestination(paths[randomPath].position);
        remaining = UnityEngine.Random.Range(1f, 5f);
    }
    /// <summary>
    /// Eğer silah gerçek bir vücüda çarparsa zombie yi devre dışı eden fonksiyon. Hiearchyde gözükmez
    /// </summary>
    public void Die()
    {
        // With the collider off, no further trigger contact occurs. When the object is reused,
        // OnEnable turns the collider back on and rerolls the body.
        CancelInvoke("PlayHelpSoundI");
        anim.SetTrigger("Dead");
        col.enabled = false;
        agent.Stop();
        Invoke("DisableEnemy", 3); //Zombienin faresi patladı şeklindeki animasyonlar tamamlanınca gözükmemesi için
    }
    private void DisableEnemy()
    {
        transform.parent.gameObject.SetActive(false);
    }
    private void PlayHelpSound(bool male) {
        if (canHelpSound) {
            canHelpSound = false;
            if(male) {
                sounder.PlayOneShot(helpSounds[UnityEngine.Random.Range(0, 3)]);
            }else{
                sounder.PlayOneShot(helpSounds[UnityEngine.Random.Range(3, 5)]);

            }
            Invoke("SetCanHelpSound", 1f);
        }

        
    }
    private void SetCanHelpSound() {
        canHelpSound = true;
    }
}
