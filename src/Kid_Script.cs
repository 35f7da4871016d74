/*
 * Runs the baby's hunger and movement. A coroutine lowers HungerMeter by one every
 * HungerDropInterval seconds; Update turns it into the bar colour and face, then acts on KState:
 * carried (3) follows Mom's holding point and eats stored food, 0, 1 and 2 walk the NavMeshAgent
 * to a content, unrest or starve waypoint, and 5 waits while IdleTimer picks the next state from
 * hunger. Coroutines and Update share flags such as IdleActive, DangActive and BBDead. Hunger at
 * zero shows the lose panel; Death also destroys the baby.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.AI;

namespace allazo
{
    public class Kid_Script : MonoBehaviour
    {
        //PREFABS
        [Header("PREFABS")]
        public NavMeshAgent agent;
        public GameObject Mom;

        public GameObject BBPos;
        public Transform OGParent;

        public GameObject LoosePanel;

        //VARIABLES
        [Header("VARIABLES")]
        public bool Death;
        /// <summary>
        /// Compared with fixed thresholds of 30, 60 and 100, and capped at MaxHungerCnt each frame.
        /// </summary>
        public float HungerMeter;
        public float HungerDropInterval;
        [Space(10)]
        public int KState;// 0: NORMAL, 1: UNREST, 2: STARVATION, 3: CARRIED, 4: PLAYPEN 
        /// <summary>
        /// Waypoint index set by IdleTimer to 0 through 3, so ContentPts, UnrestPts and StarvePts
        /// each need at least four entries.
        /// </summary>
        public int RandPt;
        public int DistSwitch;
        public bool Carried;

        //TIMERS
        [Header("TIMERS")]
        public float IdleWaitTime;
        public float St_WaitTime;
        public float En_WaitTime;
        public bool IdleActive;
        [Space(10)]
        public float DangTimerInterval;
        public bool DangActive;
        /// <summary>
        /// Set when DangerTimer starts and cleared only by MomDragFn; if it is still set when the
        /// timer ends, Death follows.
        /// </summary>
        public bool BBDead;
        [Space(10)]
        public float CribTimerInterval;
        public bool CribActive;

        //WAYPOINTS
        [Header("WAYPOINTS")]

        public GameObject[] ContentPts;
        [Space(10)]
        public GameObject[] UnrestPts;
        [Space(10)]
        public GameObject[] StarvePts;

        //UI
        [Header("UI")]
        public Image HungerBar;
        public float MaxHungerCnt;
        public GameObject[] BFaces;
        [Space(20)]
        public GameObject DangerImg;

        //ANIMATOR
        [Header("ANIMATOR")]
        public Animator anim;


        // Start is called before the first frame update
        void Start()
        {
            HungerMeter = MaxHungerCnt;
            // Restored when Mom drops the baby.
            OGParent = this.transform.parent;
            anim = GetComponent<Animator>();
            Mom = GameObject.FindGameObjectWithTag("Mom");
            StartCoroutine(HungerTimer());
        }

        // Update is called once per frame
        void Update()
        {
            if (BBDead == true)
            {
                DangerImg.SetActive(true);
            }

            else
            {
                DangerImg.SetActive(false);
            }

            if (HungerMeter > MaxHungerCnt)
            {
                HungerMeter = MaxHungerCnt;
            }

            HungerBar.fillAmount = HungerMeter / MaxHungerCnt;

            // Example: hunger 45 fails the 30 test and passes the 60 one, giving a yellow bar and
            // face 1; BFaces needs at least three entries.
            if (HungerMeter <= 30)
            {
                HungerBar.color = Color.red;

                foreach (GameObject BF in BFaces)
                {
                    BF.SetActive(false);
                }
                BFaces[2].SetActive(true);
            }

            else if (HungerMeter <= 60)
            {
                HungerBar.color = Color.yellow;

                foreach (GameObject BF in BFaces)
                {
                    BF.SetActive(false);
                }
                BFaces[1].SetActive(true);
            }

            else if (HungerMeter <= 100)
            {
                HungerBar.color = Color.cyan;

                foreach (GameObject BF in BFaces)
                {
                    BF.SetActive(false);
                }
                BFaces[0].SetActive(true);
            }

            if (HungerMeter <= 0)
            {
                LoosePanel.SetActive(true);
            }

            // Skips every state step below for this frame.
            if (Death == true)
            {
                LoosePanel.SetActive(true);
                agent.isStopped = true;
                Destroy(gameObject);
            }

            else
            {
                if (Carried == false)
                {
                    agent.enabled = true;
                }

                else
                {
                    // Forced to 3 on every carried frame with the agent off, so the agent does not
                    // move the transform while it follows Mom.
                    KState = 3;
                    agent.enabled = false;

                    if (HungerMeter < 100)
                    {
                        // One food per frame, +10 each, capped at 100. Example: at 55 with 3 food,
                        // hunger is 85 three frames later; at 95 one food gives 100 and the other
                        // 5 points are lost.
                        if (GameManager.pickableItems.foodCount > 0)
                        {
                            HungerMeter += 10;
                            GameManager.pickableItems.foodCount--;
                            if (HungerMeter > 100)
                            {
                                HungerMeter = 100;
                            }
                        }
                    }
                }

                if(KState == 3)
                {
                    print("Carried");
                    this.transform.parent = Mom.transform;
                    this.transform.position = BBPos.transform.position;
                    this.transform.rotation = BBPos.transform.rotation;

                    // A left click drops the baby: the old parent is restored, Mom's holdBaby is
                    // cleared, and the state becomes 5 so IdleTimer chooses where to go next.
                    if (Input.GetMouseButtonDown(0))
                    {

                    this.transform.parent = OGParent;

                        Mom.GetComponent<PlayerController>().anim.SetBool("holdBaby", false);
                        KState = 5;

                        if (Carried == true)
                        {

                        print("Drop Child");
                            Carried = false;
                        }
                    }
                }

                if (Carried == false)
                {
                    if (KState == 5)
                    {
                        // IdleActive keeps one IdleTimer at a time; the state stays 5 until it
                        // ends.
                        if (IdleActive == false)
                        {
                            StartCoroutine(IdleTimer());
                        }
                    }

                    // States 0 and 2 walk to their waypoint and, once within DistSwitch, stop and
                    // go back to waiting.
                    if (KState == 0)
                    {
                        agent.isStopped = false;
                        agent.SetDestination(ContentPts[RandPt].transform.position);

                        // While the new path is pending, remainingDistance still holds the old one.
                        if (!agent.pathPending && agent.remainingDistance <= DistSwitch)
                        {
                            agent.isStopped = true;
                        }

                        if (agent.isStopped == true)
                        {
                        print("go to 5");
                            KState = 5;
                        }

                    }

                    // State 1 stops at an unrest point and starts DangerTimer but stays in state
                    // 1, so only a pickup before that timer ends saves the baby.
                    if (KState == 1)
                    {
                        agent.isStopped = false;
                        agent.SetDestination(UnrestPts[RandPt].transform.position);

                        if (!agent.pathPending && agent.remainingDistance <= DistSwitch)
                        {
                            if (agent.remainingDistance != Mathf.Infinity)
                            {
                                agent.isStopped = true;
                                if (DangActive == false)
                                {
                                    StartCoroutine(DangerTimer());
                                }
                            }
                        }

                    }

                    if (KState == 2)
                    {
                        agent.isStopped = false;
                        agent.SetDestination(StarvePts[RandPt].transform.position);

                        if (!agent.pathPending && agent.remainingDistance <= DistSwitch)
                        {
                            agent.isStopped = true;
                        }

                        if (agent.isStopped == true)
                        {
                        print("go to 5");
                            KState = 5;
                        }
                    }

                    if (KState == 4)
                    {
                        // CribActive keeps a second CribTimer from starting while one is waiting.
                        if (CribActive == false)
                        {
                            StartCoroutine(CribTimer());
                        }
                    }

                    // Frantic below 60 hunger; otherwise idle while IdleTimer or DangerTimer is
                    // waiting, else crawling.
                    if (HungerMeter < 60)
                    {
                        anim.Play(StaticVariables.babyFrantic);
                    }
                    else
                    {
                        if (IdleActive == true || DangActive == true)
                        {
                            anim.Play(StaticVariables.babyIdle);
                        }
                        else
                        {
                            anim.Play(StaticVariables.babyCrawling);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Player calls this on pickup; clearing BBDead stops a running DangerTimer from setting
        /// Death.
        /// </summary>
        public void MomDragFn()
        {
            print("carry activated");
            BBDead = false;
            Carried = true;

            KState = 3;
        }

        //TIMERS
        IEnumerator HungerTimer()
        {
            yield return new WaitForSeconds(HungerDropInterval);
            HungerMeter -= 1;
            StartCoroutine(HungerTimer());
        }

        /// <summary>
        /// Integer Random.Range excludes the upper bound, so RandPt is 0 to 3; the wait is a float
        /// between St_WaitTime and En_WaitTime.
        /// </summary>
        IEnumerator IdleTimer()
        {
            IdleActive = true;
            IdleWaitTime = Random.Range(St_WaitTime, En_WaitTime);

            RandPt = Random.Range(0, 4);

        print("Idle Start");
            yield return new WaitForSeconds(IdleWaitTime);
            IdleActive = false;

        // Next state from hunger after the wait: 30 or less gives 2, up to 60 gives 1, up to 100
        // gives 0, so 45 gives 1. A baby carried by then keeps its state.
        if (HungerMeter <= 30)
        {
                print("2 check");
                if (Carried == false)
            {
                KState = 2;
                IdleActive = false;
            }
        }

            else if (HungerMeter <= 60)
            {
            print("1 check");
                if (Carried == false)
                {
                    KState = 1;
                    IdleActive = false;
                }
            }

        else if (HungerMeter <= 100)
        {
            print("0 check");
            if (Carried == false)
            {
                KState = 0;
                IdleActive = false;
            }
        }

        print("Idle End");

        }

        IEnumerator DangerTimer()
        {
        print("DangTimer Ini");

            // BBDead set here lights DangerImg through Update while the timer waits.
            DangActive = true;
                BBDead = true;

            yield return new WaitForSeconds(DangTimerInterval);
            DangActive = false;

                // Still being set after the wait means MomDragFn never ran, so the baby dies on
                // the next Update.
                if (BBDead == true)
                {
                print("BB DEAD");

                Death = true;
                }
        }

        /// <summary>
        /// Ends state 4 after CribTimerInterval seconds by returning to waiting (5).
        /// </summary>
        IEnumerator CribTimer()
        {
        print("CribTimer Ini");
            CribActive = true;
            yield return new WaitForSeconds(CribTimerInterval);
            CribActive = false;
            KState = 5;
        }

        /// <summary>
        /// A trigger tagged Damage Colliders sets Death, which the next Update handles.
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Damage Colliders")
            {
                Death = true;
            }
        }
    }
}
