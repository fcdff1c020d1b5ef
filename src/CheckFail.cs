/*
 * Records its position at Start; ResetPoint moves it back there again.
 */
using UnityEngine;

public class CheckFail : MonoBehaviour
{
    private Vector3 startPoint;

    private void Start()
    {
        startPoint = transform.position;
    }

    public void ResetPoint()
    {
        transform.position = startPoint;
    }
}
