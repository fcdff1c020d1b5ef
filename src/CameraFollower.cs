using UnityEngine;

public class CameraFollower : MonoBehaviour
{
    public Vector3 originPoint, offset;
    public float smoothTime = 0.5f;

    private bool follow;
    private float moreSmoothTime;
    private Vector3 velocity = Vector3.zero;

    // Brings the camera's height to the hero's plus offset.y; x and z stay at originPoint.
    private void Update()
    {
        if (!follow || Modules.myHeroNow == null)
            return;

        Vector3 target = new Vector3(originPoint.x, Modules.myHeroNow.transform.position.y + offset.y, originPoint.z);
        transform.position = Vector3.SmoothDamp(transform.position, target, ref velocity, smoothTime + moreSmoothTime);
    }

    public void SetMenuCam()
    {
        follow = false;
        transform.position = originPoint;
    }

    // GameManager places the loading view.
    public void SetPointLoad()
    {
        follow = false;
    }

    // Follows from where GameManager put the camera, so it sweeps down from the roof to the hero.
    public void SetEffectStartLevel()
    {
        velocity = Vector3.zero;
        follow = true;
    }

    public void UnlockFollower()
    {
        follow = true;
    }

    public void SetMoreSmoothTime(float moreTime)
    {
        moreSmoothTime = moreTime;
    }
}
