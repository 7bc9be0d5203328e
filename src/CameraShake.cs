using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{
public static CameraShake Instance; // Tüm scriptlerden erişebilmek için static kullanıyoruz.

    void Awake()
    {
        if (Instance == null) Instance = this;
    }

    /// <summary>
    /// Jitters the local position every frame for duration seconds, then restores the position
    /// saved at the start. Z never changes.
    /// </summary>
    public IEnumerator Shake(float duration, float magnitude)
    {
        Vector3 originalPos = transform.localPosition;
        float elapsed = 0.0f;

        while (elapsed < duration)
        {
            float x = Random.Range(-1f, 1f) * magnitude;
            float y = Random.Range(-1f, 1f) * magnitude;

            transform.localPosition = new Vector3(x, y, originalPos.z);

            elapsed += Time.deltaTime;
            yield return null;
        }

        transform.localPosition = originalPos; // Sarsıntı bitince kamerayı eski yerine al
    }
}
