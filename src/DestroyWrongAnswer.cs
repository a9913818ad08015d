/*
 * Hides the wrong-answer marker 0.35 seconds after enable; disabling cancels the pending hide.
 */
using UnityEngine;

public class DestroyWrongAnswer : MonoBehaviour
{
    void OnEnable()
    {
        Invoke("Destroy", 0.35f);
    }

    void Destroy()
    {
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        CancelInvoke();
    }
}
