/*
 * Drives one of two divers from a shared input class: Update reads the chosen player's Move, Swim
 * and Throw actions, keeps x inside limits, turns the visual model and runs the oxygen loop, while
 * FixedUpdate turns the stored input into velocity and forces. Oxygen refills while a mask is held
 * and drains otherwise, and reaching zero calls Die, which freezes the body and reloads the active
 * scene two seconds later. GetHit, which EnemyPatrol calls with a push vector, stuns for half a
 * second, shakes the camera and flings away any held mask. isStunned and isDead block input,
 * physics and mask pickup alike.
 */
using UnityEngine;
using TMPro;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class DiverController : MonoBehaviour
{
    [Header("Hareket Ayarları")]
    public float moveSpeed = 5f;
    public float swimUpForce = 30f;
    public float maxUpSpeed = 7f;
    public float swimDownForce = 10f; // Oyuncuyu aşağı çeken aşağı itme gücü
    public float throwPower = 10f;

    private float maxOxygen = 100f;
    [Header("Oksijen Ayarları")]
    public float oxygenDrainRate = 10f;
    public float oxygenRefillRate = 20f;

    [Header("Sınırlar (Limit)")]
    public float minX = -8f;
    public float maxX = 8f;

    [Header("Dönüş Ayarları")]
    public float turnSpeed = 10f;
    public float rightAngle = 90f;
    public float leftAngle = 270f;
    private float lastFacingDir = 1f;

    [Header("Ses Efektleri")]
    public AudioSource audioSource;
    public AudioClip lowOxygenClip;
    public AudioClip deathClip;
    public AudioClip hurtClip;

    [Header("UI")]
    public TextMeshProUGUI oxygenText;

    [Header("Bağlantılar")]
    public Transform visualModel;
    public Transform mouthPoint;
    public MaskController currentMask;

    // Oyuncu 1 mi 2 mi? (Inspector'dan işaretlenecek)
    public bool isPlayerOne = true;

    private float currentOxygen;
    private Rigidbody2D rb;
    private GameControls controls; // Input Action Asset referansı
    private Vector2 moveInput;
    private bool isSwimming;
    private bool isDead;
    private bool isStunned;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        // Created in Awake because OnEnable runs right after it and calls controls.Enable, which
        // would fail on a null field.
        controls = new GameControls(); // Oluşturulan C# sınıfı
        currentOxygen = maxOxygen;
    }
    void Start()
    {
    }
    void OnEnable()
    {
        controls.Enable(); // Kontrolleri aç
    }

    void OnDisable()
    {
        controls.Disable(); // Kontrolleri kapat
    }

    void Update()
    {
        // While stunned or dead, oxygen also stops changing because HandleOxygen is skipped too.
        if (isStunned || isDead) return;

        // Hangi oyuncu olduğumuza göre veriyi okuyoruz
        if (isPlayerOne)
        {
            moveInput = controls.Player1.Move.ReadValue<Vector2>();
            isSwimming = controls.Player1.Swim.IsPressed();
            if (controls.Player1.Throw.WasPressedThisFrame() && currentMask != null) ThrowMask();
        }
        else
        {
            moveInput = controls.Player2.Move.ReadValue<Vector2>();
            isSwimming = controls.Player2.Swim.IsPressed();
            if (controls.Player2.Throw.WasPressedThisFrame() && currentMask != null) ThrowMask();
        }

        //kısıtlama
        Vector3 pos = transform.position;
        // Pins x to the limits, so with the defaults an x of 9.3 becomes 8.
        pos.x = Mathf.Clamp(pos.x, minX, maxX);
        transform.position = pos;

        //yüzünü çevirme
        if (moveInput.x > 0.1f) lastFacingDir = 1f;
        else if (moveInput.x < -0.1f) lastFacingDir = -1f;


        //dalış animasyonu
        float targetAngle = (lastFacingDir == 1f) ? rightAngle : leftAngle;

        // The facing maps to a Y rotation of rightAngle or leftAngle, 90 or 270 by default.
        Quaternion targetRotation = Quaternion.Euler(0, targetAngle, 0);

        // Slerp closes turnSpeed * deltaTime of the remaining gap each frame, for example 10 *
        // 0.016 = 0.16, so the turn eases out; Slerp clamps factors above 1.
        visualModel.localRotation = Quaternion.Slerp(visualModel.localRotation, targetRotation, turnSpeed * Time.deltaTime);

        HandleOxygen();
    }

    void FixedUpdate()
    {
        if (isStunned || isDead) return;

        // Horizontal speed is set outright each step, while vertical speed is left to gravity and
        // the forces below.
        rb.linearVelocity = new Vector2(moveInput.x * moveSpeed, rb.linearVelocity.y);
        if (isSwimming)
        {
            rb.AddForce(Vector2.up * swimUpForce, ForceMode2D.Force);
            // The cap applies only while swimming up, so falling speed has no limit here.
            if (rb.linearVelocity.y > maxUpSpeed)
            {
                rb.linearVelocity = new Vector2(rb.linearVelocity.x, maxUpSpeed);
            }
        }
        // Basılı tutmuyorsa ve aşağı basılıysa aşağı iter
        else if (moveInput.y < -0.1f)
        {
            rb.AddForce(Vector2.down * swimDownForce, ForceMode2D.Force);
        }
    }

    void HandleOxygen()
    {
        if (isDead) return; // Zaten ölüysek tekrar çalışmasın

        //oksijen durumu
        if (currentMask != null)
        {
            currentOxygen += oxygenRefillRate * Time.deltaTime;
        }
        else
        {
            currentOxygen -= oxygenDrainRate * Time.deltaTime;
        }

        // With the defaults, a full tank drains to zero in 100 / 10 = 10 seconds without a mask.
        currentOxygen = Mathf.Clamp(currentOxygen, 0, maxOxygen);

        //oksijen göstergesi
        if (oxygenText != null)
            oxygenText.text = Mathf.FloorToInt(currentOxygen).ToString();

        //oksijen % 10un altına düşünce
        if (currentOxygen < 10f && currentOxygen > 0f)
        {
            // The alarm band is strictly between 0 and 10, and the isPlaying check keeps the loop
            // from restarting every frame.
            if (!audioSource.isPlaying && lowOxygenClip != null)
            {
                audioSource.clip = lowOxygenClip;
                audioSource.loop = true;
                audioSource.Play();

                // Eğer UI varsa rengi kırmızı yap
                if (oxygenText) oxygenText.color = Color.red;
            }
        }
        else
        {
            // Oksijen düzelirse uyarıyı kapat
            if (audioSource.isPlaying && audioSource.clip == lowOxygenClip)
            {
                // The source is stopped only when it is playing the alarm clip, so other clips are
                // left alone.
                audioSource.Stop();
                audioSource.loop = false;
                if (oxygenText) oxygenText.color = Color.white;
            }
        }

        //oksiejn sıfır olunca
        if (currentOxygen <= 0f)
        {
            // Die runs only once because of its isDead guard.
            Die();
        }
    }

    void Die()
    {
        if (isDead) return; // Zaten ölüysek tekrar çalışma
        isDead = true;

        // 1. Sesleri Karıştırma: Devam eden alarm sesini hemen kes
        audioSource.Stop();

        // 2. Ölüm Sesini Çal: Specific clip varsa onu çal (PlayOneShot daha güvenlidir)
        if (deathClip != null)
        {
            audioSource.PlayOneShot(deathClip);
        }

        rb.linearVelocity = Vector2.zero;
        // Going kinematic stops gravity and forces from moving the dead diver.
        rb.isKinematic = true;

        // Invoke looks the method up by name, so this string must match ReloadScene.
        Invoke("ReloadScene", 2f);
    }

    void ReloadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    void ThrowMask()
    {
        // With no input, a diver facing right throws along (1, 0.5) normalized, about (0.894,
        // 0.447).
        Vector2 throwDir = new Vector2(lastFacingDir, 0.5f).normalized;

        if (moveInput != Vector2.zero)
        {
            // Input is tilted upward before normalizing, so a moveInput of (0, -1) becomes (0,
            // -0.5) and throws straight down.
            throwDir = (moveInput + new Vector2(0, 0.5f)).normalized;
        }

        currentMask.Throw(throwDir * throwPower);
        // Clearing the reference makes oxygen start draining on the next Update.
        currentMask = null;
    }

    public void GetHit(Vector2 pushVector)
    {
        if (isStunned || isDead) return;

        // 1. Kamera Sarsıntısını Başlat (Hoca Notu)
        if (CameraShake.Instance != null)
            StartCoroutine(CameraShake.Instance.Shake(0.3f, 0.5f));

        // 2. Hasar Sesini Çal (Hoca Notu)
        if (audioSource != null && hurtClip != null)
            audioSource.PlayOneShot(hurtClip);

        isStunned = true;

        // Fiziği Sıfırla ve İt
        rb.linearVelocity = Vector2.zero;
        // Velocity is zeroed first so the knockback comes only from the impulse.
        rb.AddForce(pushVector, ForceMode2D.Impulse);

        // Maske Düşürme (Varsa)
        if (currentMask != null)
        {
            // Rastgele açıyla fırlat
            Vector2 dropDir = new Vector2(Random.Range(-0.5f, 0.5f), 1f).normalized;
            currentMask.Throw(dropDir * 5f);
            currentMask = null;
        }

        // Until Recover runs, input is ignored, so the impulse and gravity alone move the body.
        Invoke("Recover", 0.5f);
    }

    void Recover()
    {
        isStunned = false;
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        TryPickupMask(other);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // Stay also tries a pickup, so a mask still overlapping when the stun ends or when it
        // becomes pickable is grabbed without re-entering.
        TryPickupMask(other);
    }

    void TryPickupMask(Collider2D other)
    {
        MaskController mask = other.GetComponent<MaskController>();
        if (mask != null && !mask.isAttached && !isStunned && !isDead && mask.isPickable)
        {
            mask.AttachToPlayer(mouthPoint);
            currentMask = mask;
        }
    }
}
