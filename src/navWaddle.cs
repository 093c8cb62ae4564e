using UnityEngine;
using System.Collections;

using UnityEngine.AI;

// Navigation script adapted from a YouTube tutorial... Is not made for 180 degree turns, they will break. 
// The included areas is flat which is good for this. But still... the ducks, still go beep boop. 
public class navWaddle : MonoBehaviour {
    public Transform player; // player
    public GameObject DestinationPoint; // Empty used for debug
    public float remaingingDistance; // Distance to be checked
    public Vector3 randomPosition; // For generating random positions in the navmesh
    NavMeshAgent agent; // Agent is at the base of navmesh
    NavMeshHit hit; // For clamping.

    const float stopDistanceProportion = 0.1f;  // The 0.1f number is byproduct of the original code.

    public Animator animator; // Animator reference to the navmesh.
    public ParticleSystem Hearts; // Particle system that is called upon when the agent eats the bread.
    Vector3 destinationPosition;
    public bool NomNom;
    bool willEat;


    public Vector3 BreadNoms = new Vector3 (0.2f, 0.2f, 0.2f); // This is the bread filter/clamp. Reasoning is that will it go 
    public float curiousDistance = 10; // 180 degree turns?
    public float tooClose = 3; // if the player is too close and they can't see the bread? Will it break?

    public bool isIdle = true; // The ducks are idle when they are there
  
    public float walkRadius = 100; // A circle that the ducks pick a place to waddy to. 
      
    bool NOMORE = true; // Bool flag for a system to check up if the ducks are not at their destination stalling the while loop. 
    bool Delay = true; // A delay system bool flag that the while loop checks

    bool Destroy = true;

    void Start() {
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
    }

    void Update() {
        //Sets the animator to walk if the duck is walking, otherwise if is not moving, then it is forced idle.
        remaingingDistance = Mathf.Abs(transform.position.x - agent.destination.x);
        if (remaingingDistance <= stopDistanceProportion && Delay == false) { // This is important! 
            Debug.Log("rDistance :" + remaingingDistance);
            NOMORE = true; // then there is a point where it is not moving into another while loop, waiting for a delay, before doing the other while loop
            Delay = true; // This while loop that checks for Delay, allows the ducks to idly wait before returning noms. It has been ducking delayed.
            animator.SetFloat("Speed", 0); // Its not even moving. If you look close enough they idle when talking. 🦆
            Debug.Log("Idle");
        }

        // NOMORE is cleared first thing inside the coroutine, so only one coroutine starts per
        // arrival.
        if (NOMORE) {
            StartCoroutine(SetDestinationCall());// A call to start the while loop that takes a random position and sets it as its destination.
            animator.SetFloat("Speed", 0); // idles while waiting. 
        }

    }

   
    IEnumerator SetDestinationCall() { // While loop
        NOMORE = false; // false when the while loop is running
        // The int overload excludes the maximum, so the wait is 5 to 14 whole seconds.
        int waitDelay = Random.Range(5, 15); // The waiting delay for noms.
        yield return new WaitForSeconds(waitDelay); // delay
        Delay = false; // then the waiting delay is over and resumes.

        animator.SetFloat("Speed", 1); // walk anims.
        randomPosition = transform.position + Random.insideUnitSphere * walkRadius; // sets it in a circle
        NavMesh.SamplePosition(randomPosition, out hit, walkRadius, 1); randomPosition = hit.position; // clamps it onto the navmesh
        // DestinationPoint must be assigned or this throws before the agent gets its destination.
        DestinationPoint.transform.position = randomPosition; // debugging set of where the ducks are going
        agent.SetDestination(randomPosition); // Then it resumes its walking.
    }

    void OnTriggerEnter(Collider bread) { // their only job is to put some bools in place. This domino effect of bools allow the while loop to exit, and move on.
        if (bread.gameObject.tag == "Bread") {
            Debug.Log("Bread?");
            NomNom = true;
            // A duck decides on entry whether to eat; about 45% of entries say yes.
            if (Random.value >= 0.55) { // There is a random chance that the ducks won't eat the bread. 
                Debug.Log("Bread Yes!");
                willEat = true;
            } else {
                Debug.Log("Bread No!");
                willEat = false;
            }
        }
    }

    void OnTriggerStay(Collider bread) { // this is the anim looking more like attacking the bread, but its eating because the Destroy command makes it disappear.
        if (bread.gameObject.tag == "Bread") {
            Rigidbody breadMove = bread.GetComponent<Rigidbody>();
            // Bread must be nearly at rest, 0.1 or less, before the duck heads for it; the bread
            // needs a Rigidbody.
            if (breadMove.velocity.magnitude <= 0.1 && willEat == true) {
                agent.SetDestination(bread.transform.position + BreadNoms);
                remaingingDistance = Mathf.Abs(transform.position.x - agent.destination.x);
                animator.SetFloat("Speed", 1); // Another backup that makes sure the ducks walk because sometimes they stand still if it hits two breads.
                // Clearing both flags keeps Update from starting a wander coroutine while the duck
                // goes for bread.
                NOMORE = false;
                Delay = false;
                if (breadMove.velocity.magnitude <= 0.1 && remaingingDistance <= stopDistanceProportion) { // If the bread has stopped moving and willEat agrees.
                    Debug.Log("Bread Eattin!");
                    Object.Destroy(bread.gameObject); // NOOM. 
                    NomNom = false;
                    // This toggles rather than starts, so every second meal stops hearts that are
                    // still playing.
                    ToggleParticle(); // Ability for noms being yummy too. This calls the function below to do such a thing.
                }
            }
        }
    }

    void ToggleParticle() {
        if (Hearts.isPlaying) { // when the particles are playable
            Hearts.Stop(); // they will stop the next time this is called because if statement
        } else {
            Hearts.Play(); // otherwise, play.
        }
    }
}
