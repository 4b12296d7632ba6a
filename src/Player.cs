/*
 * Controls a first-person character on each unpaused frame. The mouse turns the body and tilts the
 * camera within a limit, and keyboard input is smoothed into walk, run or crouch movement with
 * jumping and gravity through the CharacterController. The controller height eases between crouch
 * and stand, and the camera height then bobs or settles. HandleMovement writes currentDir and
 * currentSpeed and HandleHeadBob reads them, so the call order in Update matters.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class Player : MonoBehaviour
{
    [Header("Temel Ayarlar")]
    [Tooltip("Yürüme hızı")]
    public float walkSpeed = 5f;
    [Tooltip("Koşma hızı")]
    public float runSpeed = 9f;
    [Tooltip("Eğilme hızı")]
    public float crouchSpeed = 2.5f;

    [Header("Zıplama & Yerçekimi")]
    public float jumpHeight = 1.2f;
    public float gravity = -15f;
    [Range(0f, 1f)]
    public float airControl = 0.5f;

    [Header("Fare Ayarları")]
    public float mouseSensitivity = 2f;
    public float lookLimit = 80f;

    [Header("Hareket Yumuşatma (Smoothing)")]
    public float moveSmoothTime = 0.1f;
    /// <summary>
    /// Smoothed input direction; HandleHeadBob treats both axes below 0.1 as standing still.
    /// </summary>
    private Vector2 currentDir = Vector2.zero;
    private Vector2 currentDirVelocity = Vector2.zero;

    [Header("Eğilme (Crouch) Ayarları")]
    public float crouchHeight = 1f;
    public float standingHeight = 2f;
    public float crouchTransitionSpeed = 10f;
    private bool isCrouching = false;

    [Header("Head Bob (Kafa Sallanma)")]
    public bool useHeadBob = true;
    public float bobFrequency = 10f;
    public float bobAmplitude = 0.05f;

    public Transform cameraTransform;

    private CharacterController controller;
    /// <summary>
    /// Only y is used: the vertical speed carried from frame to frame for jumping and gravity.
    /// </summary>
    private Vector3 velocity;
    /// <summary>
    /// Accumulated camera pitch, kept within ±lookLimit.
    /// </summary>
    private float xRotation = 0f;
    private float currentSpeed;
    /// <summary>
    /// The camera's starting local height; the crouch offset and the bob are both measured from it.
    /// </summary>
    private float defaultCamYPos;

    void Start()
    {
        controller = GetComponent<CharacterController>();

        if (cameraTransform == null)
        {
            // Eğer kamera tayin edilmemişse Camera.main seçeriz
            cameraTransform = Camera.main.transform;
        }

        defaultCamYPos = cameraTransform.localPosition.y;

        // Locks and hides the cursor so mouse movement drives the view.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        currentSpeed = walkSpeed;
    }

    void Update()
    {
        if (Time.timeScale == 0f) return; // Oyun duraklatıldıysa girdi alma
        HandleMouseLook();
        HandleMovement();
        HandleCrouch();
        HandleHeadBob();
    }

    void HandleMouseLook()
    {
        float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity;
        float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity;

        // Subtracting makes upward mouse motion tilt the view up; with lookLimit 80, the pitch
        // stays between -80 and 80 degrees.
        xRotation -= mouseY;
        xRotation = Mathf.Clamp(xRotation, -lookLimit, lookLimit);

        cameraTransform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
        // The yaw turns the whole body, so movement along transform.forward follows the view.
        transform.Rotate(Vector3.up * mouseX);
    }

    void HandleMovement()
    {
        bool isGroundedNow = controller.isGrounded;

        if (isGroundedNow && velocity.y < 0f)
        {
            // A small downward speed keeps the controller pressed to the ground instead of letting
            // gravity build up while it stands.
            velocity.y = -2f;
        }

        Vector2 targetDir = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        // Normalizing keeps diagonals from being faster: (1,1) becomes about (0.707,0.707).
        targetDir.Normalize();


        if (isCrouching)
        {
            currentSpeed = crouchSpeed;
        }
        else
        {
            // SHIFT basılıysa ve yeterli hareket varsa koşma
            if (Input.GetKey(KeyCode.LeftShift) && targetDir.magnitude > 0.1f)
            {
                currentSpeed = runSpeed;
            }
            else
            {
                currentSpeed = walkSpeed;
            }
        }

        // Hareket vektörünü yumuşat
        currentDir = Vector2.SmoothDamp(currentDir, targetDir, ref currentDirVelocity, moveSmoothTime);

        Vector3 move = transform.forward * currentDir.y + transform.right * currentDir.x;

        // Horizontal speed in the air is scaled by airControl; 0.5 halves it.
        controller.Move(move * currentSpeed * (isGroundedNow ? 1f : airControl) * Time.deltaTime);

        if (Input.GetButtonDown("Jump") && isGroundedNow && !isCrouching)
        {
            // The launch speed comes from sqrt(2·g·h); with 1.2 and -15 this gives sqrt(36) = 6.
            velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);
        }

        velocity.y += gravity * Time.deltaTime;

        // A second Move applies the vertical motion after gravity has been added for this frame.
        controller.Move(velocity * Time.deltaTime);
    }

    void HandleCrouch()
    {
        if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.C))
        {
            isCrouching = !isCrouching;
        }

        float targetHeight = isCrouching ? crouchHeight : standingHeight;
        // Eases the height toward the target each frame. The center is then shifted down by half
        // the lost height: at height 1 against a standing 2, the center sits at -0.5, so the base
        // stays in place.
        controller.height = Mathf.Lerp(controller.height, targetHeight, Time.deltaTime * crouchTransitionSpeed);

        // Karakterin merkezini de yüksekliğe göre aşağıda tut
        controller.center = Vector3.down * (standingHeight - controller.height) / 2f;
    }

    void HandleHeadBob()
    {
        if (!useHeadBob) return;

        if (!controller.isGrounded) return;

        // Below the 0.1 threshold, the camera eases back to its rest height, which is lowered by
        // 0.5 while crouching.
        if (Mathf.Abs(currentDir.x) < 0.1f && Mathf.Abs(currentDir.y) < 0.1f)
        {
            Vector3 camPos = cameraTransform.localPosition;
            camPos.y = Mathf.Lerp(camPos.y, defaultCamYPos - (isCrouching ? 0.5f : 0f), Time.deltaTime * 5f);
            cameraTransform.localPosition = camPos;
            return;
        }

        // Koşma durumunda bob hızlanır
        float bobSpeedMultiplier = isCrouching ? bobFrequency * 0.5f :
                                   (currentSpeed == runSpeed ? bobFrequency * 1.5f : bobFrequency);

        // Bob yüksekliğini ortala
        float adjustedDefaultYPos = defaultCamYPos - (isCrouching ? 0.5f : 0f);
        // With the defaults, the bob frequency is 10 when walking, 15 when running and 5 when
        // crouching, and the camera moves ±0.05 around its rest height.
        float newCamY = adjustedDefaultYPos + Mathf.Sin(Time.time * bobSpeedMultiplier) * bobAmplitude;

        Vector3 newCamPos = cameraTransform.localPosition;
        newCamPos.y = newCamY;
        cameraTransform.localPosition = newCamPos;
    }
}
