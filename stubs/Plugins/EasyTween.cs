// Stand-in for the EasyTween UI animation plug-in, written for this project: no animation, only its end state.
// OpenCloseObjectAnimation shows the animated object if hidden and hides it if shown.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    // The object that the tween opens and closes (this object if none is set).
    public GameObject animatedObject;

    public void OpenCloseObjectAnimation()
    {
        GameObject target = animatedObject != null ? animatedObject : gameObject;
        target.SetActive(!target.activeSelf);
    }
}
