/*
 * Runs a first-person character each frame. While time is running, it does four steps in a fixed
 * order: mouse look, movement with jump and gravity, crouch height, then head bob. Horizontal look
 * turns the whole body, and vertical look tilts only the camera. HandleMovement writes the
 * smoothed direction and current speed, and HandleHeadBob reads them later in the same frame. The
 * crouch toggle flipped in HandleCrouch only changes speed and jumping from the next frame on.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class AdvancedPlayerController : MonoBehaviour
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
    /// <summary>
    /// Scales horizontal movement while not grounded, so a 5 walk speed becomes 2.5 in the air at
    /// 0.5; vertical velocity is not affected.
    /// </summary>
    [Range(0, 1)] public float airControl = 0.5f; // Havadayken yön verme gücü

    [Header("Fare Ayarları")]
    public float mouseSensitivity = 2f;
    public float lookLimit = 80f; // Yukarı-aşağı bakma limiti

    [Header("Hareket Yumuşatma (Smoothing)")]
    public float moveSmoothTime = 0.1f;
    /// <summary>
    /// Smoothed input direction that eases toward the raw input; head bob also reads it to decide
    /// whether the player is moving.
    /// </summary>
    private Vector2 currentDir = Vector2.zero;
    /// <summary>
    /// Rate state that SmoothDamp reads and updates by ref; it has to persist between frames for
    /// the easing to stay continuous.
    /// </summary>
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
    /// Vertical motion only: just the y component is ever written, and it is applied by a second
    /// Move call separate from the horizontal one.
    /// </summary>
    private Vector3 velocity;
    private float xRotation = 0f;
    private float currentSpeed;
    /// <summary>
    /// The camera's starting local height, used as the baseline for head bob and for the 0.5 crouch
    /// drop.
    /// </summary>
    private float defaultCamYPos;

    void Start()
    {
        controller = GetComponent<CharacterController>();
        
        // Kamera referansı yoksa otomatik bulmaya çalış
        if (cameraTransform == null) 
            cameraTransform = Camera.main.transform;
            
        defaultCamYPos = cameraTransform.localPosition.y;
        
        // İmleci kilitle
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        
        // Başlangıç hızını ata
        currentSpeed = walkSpeed;
    }

    void Update()
    {
        // PauseMenuManager1 sets timeScale to 0 while paused, so look, movement, crouch and bob
        // all freeze then.
        if (Time.timeScale == 0f) return; // Oyun duraklatıldıysa girdi alma
        HandleMouseLook();
        HandleMovement();
        HandleCrouch();
        HandleHeadBob();
    }

    void HandleMouseLook()
    {
        // Fare girdilerini al
        float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity;
        float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity;

        // Karakterin gövdesi yatay döner (Y ekseni)
        // Kameranın kendisi dikey döner (X ekseni)
        
        // Rotasyonu hesapla
        xRotation -= mouseY;
        // Subtracting mouseY makes pushing the mouse up look up; the clamp keeps pitch within plus
        // or minus lookLimit, which is 80 degrees by default.
        xRotation = Mathf.Clamp(xRotation, -lookLimit, lookLimit); // Boyundan dönmeyi engelle

        // Uygula
        cameraTransform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
        transform.Rotate(Vector3.up * mouseX);
    }

    void HandleMovement()
    {
        bool isGrounded = controller.isGrounded;

        // Yerçekimi sıfırlama (Zıplarken takılmayı önler)
        if (isGrounded && velocity.y < 0)
        {
            // A small negative value rather than 0 keeps pressing the capsule into the ground, so
            // isGrounded stays true on the next frame.
            velocity.y = -2f;
        }

        // Girdi al
        float targetX = Input.GetAxisRaw("Horizontal");
        float targetZ = Input.GetAxisRaw("Vertical");
        Vector2 targetDir = new Vector2(targetX, targetZ);
        // Normalizing stops diagonals from being faster: input (1,1) becomes about (0.707,0.707),
        // length 1.
        targetDir.Normalize();

        // Hız Durumunu Belirle
        if (isCrouching)
        {
            // Crouching takes priority, so holding Shift while crouched does not sprint.
            currentSpeed = crouchSpeed;
        }
        else if (Input.GetKey(KeyCode.LeftShift) && targetDir.magnitude > 0.1f)
        {
            currentSpeed = runSpeed; // Eğer koşuluyorsa runSpeed
        }
        else
        {
            currentSpeed = walkSpeed; // Yürüyorsa veya duruyorsa walkSpeed
        }

        // Hareketi Yumuşat (Smoothing)
        currentDir = Vector2.SmoothDamp(currentDir, targetDir, ref currentDirVelocity, moveSmoothTime);

        // Hareket Vektörünü Hesapla
        Vector3 move = transform.forward * currentDir.y + transform.right * currentDir.x;
        
        // Hareket Uygula
        controller.Move(move * currentSpeed * (isGrounded ? 1f : airControl) * Time.deltaTime);

        // Zıplama (eğilirken zıplanmaz)
        if (Input.GetButtonDown("Jump") && isGrounded && !isCrouching)
        {
            // Derived from v = sqrt(2gh): with 1.2 and -15 this gives sqrt(36) = 6 units per
            // second upward.
            velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);
        }

        // Yerçekimi Uygula
        velocity.y += gravity * Time.deltaTime;
        // Gravity is added after a jump is set, so the jump frame already loses gravity times
        // deltaTime.
        controller.Move(velocity * Time.deltaTime);
    }

    void HandleCrouch()
    {
        // Toggle (aç/kapa) ile eğilme
        if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.C))
        {
            isCrouching = !isCrouching;
        }

        float targetHeight = isCrouching ? crouchHeight : standingHeight;
        
        // Karakter boyutunu yumuşak geçişle değiştir
        controller.height = Mathf.Lerp(controller.height, targetHeight, Time.deltaTime * crouchTransitionSpeed);
        
        // Karakterin havada asılı kalmaması için merkezini ayarla
        controller.center = Vector3.down * (standingHeight - controller.height) / 2;
    }

    void HandleHeadBob()
    {
        if (!useHeadBob) return;
        // While airborne the camera is left where it was; no bob or return happens.
        if (!controller.isGrounded) return;

        // Eğer hareket ediyorsa
        if (Mathf.Abs(currentDir.x) >= 0.1f || Mathf.Abs(currentDir.y) >= 0.1f)
        {
            // Sinüs dalgası ile sallanma
            float targetPos = defaultCamYPos - (isCrouching ? 0.5f : 0f);
            // This is the sine phase rather than a rate: it runs at half rate when crouched and
            // 1.5 times when currentSpeed equals runSpeed, as set earlier this frame by
            // HandleMovement.
            float frequency = Time.time * (isCrouching ? bobFrequency * 0.5f : (currentSpeed == runSpeed ? bobFrequency * 1.5f : bobFrequency));
            
            // Sinüs hesabı
            float newYPos = targetPos + Mathf.Sin(frequency) * bobAmplitude;
            
            Vector3 camPos = cameraTransform.localPosition;
            camPos.y = newYPos;
            cameraTransform.localPosition = camPos;
        }
        else
        {
            // Durduğunda kamerayı yavaşça varsayılan pozisyona getir
            if (isCrouching)
            {
                Vector3 camPos = cameraTransform.localPosition;
                // Eases back to the crouched camera height at a fixed rate of 5.
                camPos.y = Mathf.Lerp(camPos.y, defaultCamYPos - 0.5f, Time.deltaTime * 5f);
                cameraTransform.localPosition = camPos;
            }
            else
            {
                 Vector3 camPos = cameraTransform.localPosition;
                 camPos.y = Mathf.Lerp(camPos.y, defaultCamYPos, Time.deltaTime * 5f);
                 cameraTransform.localPosition = camPos;
            }
        }
    }
}
