/*
 * Turns keyboard and mouse input into work for the PlayerController on the same object and for the
 * camera. Update gathers input, toggles the armed flag with G and runs the controller's per-frame
 * ground check; FixedUpdate, while the animator's canMove flag is set, hands over rotated
 * movement, turns the body toward the mouse point on the ground plane or along the input when
 * running, and steps controller and camera. Trigger contacts let a right click lift the baby or
 * use an Interactable ahead, and walking into a pickup collects it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace allazo
{
    [RequireComponent(typeof(PlayerController))]
    public class Player : MonoBehaviour, Killable
    {
        private float horizontal;
        private float vertical;
        private bool runInput;
        private bool rightClick;
        // WallSegment reads it too, in its own trigger call with Mom.
        [HideInInspector] public bool rightClickThisStep;

        private Camera viewCamera;
        private PlayerController controller;
        private CameraManager camManager;

        private float delta;

        private void Start()
        {
            controller = GetComponent<PlayerController>();
            controller.Init();

            viewCamera = Camera.main;

            camManager = CameraManager.singleton;
            camManager.Init(this.transform);
        }

        void FixedUpdate()
        {
            // A right click read in Update is seen once, by the next physics step's trigger calls.
            rightClickThisStep = rightClick;
            rightClick = false;
            delta = Time.fixedDeltaTime;
            bool canMove = controller.anim.GetBool(StaticVariables.canMove);
            if (canMove)
            {
                UpdateControllerMovement();
                UpdateControllerDirection();

                controller.FixedTick(delta);
                camManager.FixedTick(delta);
            }
        }

        private void Update()
        {
            GetInput();
            bool heldBaby = controller.anim.GetBool("holdBaby");

            // Ignored while holding the baby; otherwise flips armed on the animator and the
            // controller together.
            if (Input.GetKeyDown(KeyCode.G) && !heldBaby)
            {
                bool armed = controller.anim.GetBool(StaticVariables.animArmed);
                if (armed)
                {
                    controller.anim.SetBool(StaticVariables.animArmed, false);
                    controller.armed = false;
                }
                else
                {
                    controller.anim.SetBool(StaticVariables.animArmed, true);
                    controller.armed = true;
                }
            }
            delta = Time.deltaTime;
            controller.Tick(delta);
        }

        void GetInput()
        {
            horizontal = Input.GetAxis(StaticVariables.horizontal);
            vertical = Input.GetAxis(StaticVariables.vertical);
            runInput = Input.GetKey(KeyCode.LeftShift);
            // ORed across frames so a click between physics steps survives until FixedUpdate
            // clears it.
            rightClick = rightClick || Input.GetMouseButtonDown(1);

        }

        void UpdateControllerMovement()
        {
            Vector2 movement = new Vector2(horizontal, vertical);
            float playerYRotation = transform.rotation.eulerAngles.y;
            // The input turned by the body's yaw: at yaw 90, input (1, 0) becomes (0, 1).
            Vector2 rotatedMovement = RotateVector(movement, playerYRotation);

            controller.horizontal = rotatedMovement.x;
            controller.vertical = rotatedMovement.y;
            // moveAmount is still the previous step's value here, as it is set below, so running
            // begins one step after moving does.
            controller.run = (runInput && controller.moveAmount > 0);

            // moveDir uses the raw input in world axes, so forward input moves along world +Z
            // whatever the facing.
            Vector3 v = vertical * Vector3.forward;
            Vector3 h = horizontal * Vector3.right;
            controller.moveDir = (v + h).normalized;
            float m = Mathf.Abs(horizontal) + Mathf.Abs(vertical);
            controller.moveAmount = Mathf.Clamp01(m);
        }

        void UpdateControllerDirection()
        {
            Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);
            Plane plane = new Plane(Vector3.up, Vector3.zero);

            // Running faces along the raw input, e.g. right input faces world +X.
            if (runInput)
            {
                controller.LookAt(transform.position + new Vector3(horizontal, 0, vertical));
            }
            else
            {
                float ent;
                // The aim point is where the mouse ray meets the plane y = 0; if the ray misses
                // it, facing is unchanged.
                if (plane.Raycast(ray, out ent))
                {
                    Vector3 point = ray.GetPoint(ent);
                    controller.LookAt(point);
                }
            }
        }

        private void OnTriggerStay(Collider other)
        {
            Kid_Script bb = other.GetComponentInParent<Kid_Script>();
            bool heldBaby = controller.anim.GetBool("holdBaby");
            // Lifting needs a Kid_Script on the collider or a parent, a right click this step and
            // no baby held; both animators' carry flags are set and the baby is told it is
            // carried.
            if (bb != null && rightClickThisStep && !heldBaby)
            {
                Animator a = bb.GetComponentInChildren<Animator>();
                a.SetBool("beingCarried", true);

                controller.anim.SetBool("holdBaby", true);

                bb.MomDragFn();
            }

            Interactable interactable = other.GetComponent<Interactable>();
            if (interactable != null)
            {
                Vector3 dirToInteractable = (other.transform.position -
                    transform.position).normalized;
                float dotProduct = Vector3.Dot(dirToInteractable,
                    transform.forward);

                // A dot above 0.7 means the interactable lies within about 45 degrees of straight
                // ahead.
                if (dotProduct > 0.7 && rightClickThisStep)
                {
                    interactable.InteractionAction(gameObject);
                }
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            PickableItem pickableItem = other.GetComponent<PickableItem>();

            if (pickableItem != null)
            {
                pickableItem.PickUpItem();
            }
        }

        /// <summary>
        /// Counter-clockwise rotation of v by angle degrees in the 2D plane.
        /// </summary>
        public Vector2 RotateVector(Vector2 v, float angle)
        {
            float radian = angle * Mathf.Deg2Rad;
            float _x = v.x * Mathf.Cos(radian) - v.y * Mathf.Sin(radian);
            float _y = v.x * Mathf.Sin(radian) + v.y * Mathf.Cos(radian);
            return new Vector2(_x, _y);
        }

        /// <summary>
        /// Only plays the death animation; no state changes here.
        /// </summary>
        public void Kill()
        {
            controller.anim.Play(StaticVariables.flyDeath);
        }

    }
}
