using UnityEngine;

public class EnemyPatrol : MonoBehaviour
{
    [Header("Hareket Ayarları")]
    public Transform PointA;
    public Transform PointB;
    public float speed = 3f;

    [Header("Saldırı Ayarları")]
    public float pushForce = 15f; // Çarpınca oyuncuya hasar olarak gidecek tepki gücü

    private Vector3 targetPoint;

    void Start()
    {
        // Noktalar atanmamışsa hareket başlamasın
        if (PointA == null || PointB == null)
        {
            Debug.LogError("HATA: " + gameObject.name + " objesinde PointA veya PointB atanmamış! Inspector'dan sürükle.");
            // Disabling the script means Update never runs for this enemy.
            enabled = false; // Scripti kapat ki hata ALMASIN
            return;
        }

        // Oyuna başlarken B noktasına gitmeye başla
        targetPoint = PointB.position;
    }

    void Update()
    {
        // Hedefe doğru hareket. Hedef -> PointB veya PointA
        if (PointA == null || PointB == null) return;

        // MoveTowards never overshoots, so the 0.1 distance check below is always reached.
        transform.position = Vector3.MoveTowards(transform.position, targetPoint, speed * Time.deltaTime);

        // Hedefe çok yaklaşınca yönü değiştir. 
        // Mesafe (Distance) 0.1f'den küçük olunca işlem yapar
        if (Vector3.Distance(transform.position, targetPoint) < 0.1f)
        {
            // Eğer hedef A ise B yap, B ise A yap
            if (targetPoint == PointA.position)
                targetPoint = PointB.position;
            else
                targetPoint = PointA.position;

            Flip();
        }
    }
    void Flip()
    {
        Vector3 scale = transform.localScale;
        // Negating x mirrors the enemy at each turnaround.
        scale.x *= -1;
        transform.localScale = scale;
    }
    // CARPMA KONTROLÜ
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Çarpılan nesne Player tagına sahip mi
        if (collision.gameObject.CompareTag("Player"))
        {
            // Karşı tarafta DiverController scripti var mı ?
            DiverController diver = collision.gameObject.GetComponent<DiverController>();

            if (diver != null)
            {
                // İtme Vektörü Hesapla (düşmandan oyuncuya doğru)
                // Karakterin düşmanın neresinde olduğuna göre yön bulur
                Vector2 pushDir = (collision.transform.position - transform.position).normalized;
                // Gücü Düşmanda tanımlıdır

                // Oyuncuyu İt!
                diver.GetHit(pushDir * pushForce);
            }
            else
            {
                Debug.LogWarning("Çarptığım 'Player' tagli objede DiverController scripti yok!");
            }
        }
    }
}
