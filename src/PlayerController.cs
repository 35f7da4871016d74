/*
 * Moves the player's rigidbody and feeds the animator from fields that Player writes each step.
 * Init must run first, finding the animator and rigidbody and setting the layer and a ground mask
 * that skips layer 9. Tick checks for ground and snaps onto it; FixedTick, while the animator's
 * canMove flag is set, chooses run, armed or normal speed, sets velocity only on the ground and
 * updates the animator's run and direction values.
 */
using UnityEngine;

namespace allazo
{
    [RequireComponent(typeof(Rigidbody))]
    public class PlayerController : MonoBehaviour
    {
        [Header("Init")]
        public GameObject activeModel;
        public GameObject LoosePanel;

        [Header("Inputs")]
        public float vertical;
        public float horizontal;
        public float moveAmount;
        public Vector3 moveDir;
        public float runSpeed;
        public float armedWalkSpeed;

        [Header("Stats")]
        public float moveSpeed = 5;
        public float toGround = 0.5f;

        [Header("States")]
        public bool onGround;
        public bool run;
        public bool armed = false;

        [HideInInspector] public float delta;
        [HideInInspector] public Animator anim;
        [HideInInspector] public Rigidbody rigid;
        [HideInInspector] public LayerMask ignoreLayers;

        private void Update()
        { 
            // Checked every frame; once health is at or below zero the lose panel stays shown.
            if (GetComponent<Health>().currentHealth <= 0)
            {
                LoosePanel.SetActive(true);
            }
        }


        public void Init()
        {
            SetupAnimator();

            rigid = GetComponent<Rigidbody>();
            gameObject.layer = 8;
            ignoreLayers = ~(1 << 9);
        }

        void SetupAnimator()
        {
            // Without an assigned model, the first Animator on this object or its children is used
            // and its object becomes the model.
            if (activeModel == null)
            {
                anim = GetComponentInChildren<Animator>();
                if (anim == null)
                {
                    Debug.Log("No model found");
                }
                else
                {
                    activeModel = anim.gameObject;
                }
            }
            if (anim == null)
            {
                anim = activeModel.GetComponent<Animator>();
            }
            // With root motion off, movement comes from the rigidbody velocity set in FixedTick.
            anim.applyRootMotion = false;
        }

        public void LookAt(Vector3 lookPoint)
        {
            Vector3 poin = new Vector3(lookPoint.x, transform.position.y, lookPoint.z);
            transform.LookAt(poin);
        }

        public void FixedTick(float d)
        {
            delta = d;
            bool canMove = anim.GetBool(StaticVariables.canMove);
            if (canMove)
            {
                float speed = moveSpeed;
                if (run)
                {
                    speed = runSpeed;
                }
                else if (armed)
                {
                    speed = armedWalkSpeed;
                }

                if (onGround)
                {
                    // Replaces the whole velocity, vertical part included, which moveDir keeps at
                    // zero. Example: moveSpeed 5, moveAmount 1, d 0.02 gives 5 × 1 × 0.02 × 20 = 2
                    // units per second.
                    rigid.velocity = moveDir * (speed * moveAmount * d * 20);
                }

                HandleMovementAnimations();
            }
        }

        public void Tick(float d)
        {
            delta = d;
            onGround = OnGround();
        }

        void HandleMovementAnimations()
        {
            anim.SetBool(StaticVariables.animRun, run);
            anim.SetFloat(StaticVariables.animHorizontal, horizontal);
            anim.SetFloat(StaticVariables.animVertical, vertical);
        }

        public bool OnGround()
        {
            bool r = false;
            Vector3 origin = transform.position + (Vector3.up * toGround);
            Vector3 dir = -Vector3.up;
            float dis = toGround + 0.3f;
            RaycastHit hit;
            // On a hit within toGround + 0.3 of the cast origin the body is placed on the hit
            // point; with toGround 0.5 that reaches 0.3 below the pivot.
            if (Physics.Raycast(origin, dir, out hit, dis, ignoreLayers))
            {
                r = true;
                Vector3 targetPos = hit.point;
                transform.position = targetPos;
            }


            return r;
        }
    }
}
