/*
 * Hides the hint five seconds after each enable; disabling cancels the pending hide.
 */
using UnityEngine;

public class DestroyHint : MonoBehaviour
{
    void OnEnable()
    {
        Invoke("Destroy", 5f);
    }

    public void Destroy()
    {
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        CancelInvoke();
    }
}
