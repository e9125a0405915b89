/*
 * Plays a scale-up entrance tween on the panel each time Play is called.
 */
using UnityEngine;
using DG.Tweening;

//推荐广告面板：重新显示时播放入场动画
public class RecommendPanelControl : MonoBehaviour
{
    private const float PLAY_TIME = 0.4f;

    public void Play()
    {
        transform.localScale = Vector3.zero;
        // Starting from zero scale, OutBack overshoots slightly past one before it settles, and
        // each call restarts from zero.
        transform.DOScale(Vector3.one, PLAY_TIME).SetEase(Ease.OutBack);
    }
}
