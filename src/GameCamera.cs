/*
 * Chase camera that, while following, eases its yaw and height toward a target each LateUpdate and
 * places itself a fixed distance behind it, looking at it. ResetGame stops following and returns
 * to a fixed pose. It also shakes its rotation through DOTween and plays clips on short-lived
 * copies of an AudioSource.
 */
using UnityEngine;
using DG.Tweening;

public class GameCamera : MonoBehaviour {
  public AudioSource audioPlay;
  public AudioSource btn_audioPlay;

  public Transform target;
  public float distance = 4f;
  public float height = 2f;
  public float heightDamping = 0.2f;
  public float rotationDamping = 0.3f;

  /// <summary>
  /// Velocities that SmoothDamp reads and writes by ref; they must persist across frames for the
  /// damping to stay smooth.
  /// </summary>
  private float _RefRotation;
  private float _RefHigh;

  public Vector3 defPos = new Vector3(0, 1.5f, -2.9f);
  /// <summary>
  /// A 30 degree tilt about the x axis (sine and cosine of 15 degrees in x and w).
  /// </summary>
  public Quaternion defRot = new Quaternion(0.2588191f, 0f, 0f, 0.9659258f);

  public bool isFllowing { get; set; }

  public void ResetGame()
  {
    isFllowing = false;
    transform.position = defPos;
    transform.rotation = defRot;
  }

  public void StartFollowTarget()
  {
    isFllowing = true;
  }

  void PlayBtnSound()
  {
    btn_audioPlay.Play();
  }

  /// <summary>
  /// Runs after Update so the target's movement for this frame is already applied.
  /// </summary>
  void LateUpdate()
  {
    if (target && isFllowing)
    {
      float wantRotation = target.eulerAngles.y;//可以理解为角度
      float wantHigh = target
      .position.y + height;//想得到的高度是目标的高度加上一个高度常量

      float currRotation = transform.eulerAngles.y;
      float currHigh = transform.position.y;

      // SmoothDampAngle takes the short way around, e.g. from 350 to 10 it turns 20 degrees rather
      // than 340.
      currRotation = Mathf.SmoothDampAngle(
      currRotation,
      wantRotation,
      ref _RefRotation,
      rotationDamping);//角度转向的改变
      currHigh = Mathf.SmoothDamp(currHigh, wantHigh, ref _RefHigh, heightDamping);//高度转向的改变

      Quaternion currRotationQuat = Quaternion.Euler(0, currRotation, 0);
      //targetPosition
      transform.position = target.position;
      // Steps back along the damped yaw, e.g. yaw 90 and distance 4 give forward (1,0,0), so the
      // camera sits at target minus (4,0,0).
      transform.position -= currRotationQuat * Vector3.forward * distance;

      // Height is replaced by the separately damped value, so vertical follow lags independently
      // of the horizontal offset.
      transform.position = new Vector3(transform.position.x, currHigh, transform.position.z);

      transform.LookAt(target);
    }
  }

  public void ShakeCamera()
  {
    // Shakes for 0.2 seconds with strength 40 and vibrato 5.
    transform.DOShakeRotation(0.2f, 40, 5).SetEase(Ease.Flash); ;
  }

  public void PlayAuido(AudioClip _Clip)
  {
    // A fresh copy per clip lets overlapping sounds play without cutting each other off; each copy
    // is destroyed just after its clip ends.
    AudioSource clip = Instantiate(audioPlay.gameObject).GetComponent<AudioSource>();
    clip.transform.SetParent(transform);
    clip.clip = _Clip;
    clip.Play();
    Destroy(clip.gameObject, _Clip.length + 0.02f);
  }
}
