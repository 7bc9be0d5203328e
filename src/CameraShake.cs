using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{
public static CameraShake Instance; // Tüm scriptlerden erişebilmek için static kullanıyoruz.

    private Vector3 originalPos;
    private int shakes;

    void Awake()
    {
        if (Instance == null) Instance = this;
    }

    /// <summary>
    /// Jitters the local position every frame for duration seconds, then the last shake to end
    /// restores the position saved before the first. Z never changes.
    /// </summary>
    public IEnumerator Shake(float duration, float magnitude)
    {
        if (shakes++ == 0) originalPos = transform.localPosition;
        float elapsed = 0.0f;

        while (elapsed < duration)
        {
            float x = Random.Range(-1f, 1f) * magnitude;
            float y = Random.Range(-1f, 1f) * magnitude;

            transform.localPosition = new Vector3(originalPos.x + x, originalPos.y + y, originalPos.z);

            elapsed += Time.deltaTime;
            yield return null;
        }

        if (--shakes == 0) transform.localPosition = originalPos; // Sarsıntı bitince kamerayı eski yerine al
    }
}
