/*
 * A behaviour with no members, which GameManager keeps as mySwiper.
 */
using UnityEngine;

public class SwipeController : MonoBehaviour
{
}
