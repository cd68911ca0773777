/*
 * Steers the player around a tunnel wall and decides what each collision does. Update stores
 * steering input every frame. FixedUpdate runs only while GameManager is Playing and no crash has
 * happened; it ramps acceleration, applies item flags, rotates the parent transform and
 * sphere-casts ahead for hits. Speed and SteerSpeed scale base values by acceleration and
 * speedMultiplier and read zero once crashed. Start must run before Reset, because Reset rotates
 * the parent that Start caches.
 */
using UnityEngine;

namespace VelnoLia.TunnelRush
{
 public class PlayerControl : MonoBehaviour
 {
  /// <summary>
  /// Checked only in the last crash branch; pickups, spare lives and the grace timer still apply
  /// while it is set.
  /// </summary>
  public bool isInvincible = false;
  /// <summary>
  /// Set in Start; NameToLayer returns -1 when no layer has that name, and then no hit matches the
  /// interactable branch.
  /// </summary>
  private int interactLayer;
  private Transform root;
  private bool crashed;
  /// <summary>
  /// Grace period in seconds after a hit or revive; while above zero and no lives remain, obstacle
  /// hits only shake and flash.
  /// </summary>
  private float invincibleTimer;
  /// <summary>
  /// Spare hits: while above zero, each obstacle hit costs one and slows the player instead of
  /// ending the run.
  /// </summary>
  private int numLives;
  public enum MobileInputMode
  {
    Touch,
    Accelerometer
  }
  //编辑外露参数
  [Tooltip("Starting speed of the player")]
  public float baseSpeed = 60f;
  public float baseSteerSpeed = 80f;
  public float accelTime = 5f;
  [Header("Collision")]
  public float collisionRadius = 0.5f;
  [Header("Mobile Options")]
  [Tooltip("What input method to use on mobile devices")]
  public MobileInputMode inputMode = MobileInputMode.Accelerometer;
  public float accelerometerSensitivity = 0.25f;
  private float currentSteer;
  public bool acBallUsingFlag = false;
  public bool reBallUsingFlag = false;
  public bool spBallUsingFlag = false;
  public bool movBallUsingFlag = false;
  public bool GravityOpenFlag = false;
  private float acceleration = 1f;//加速时间计算
  private float speedMultiplier = 1f;//速度
  private bool insideTunnel = true;//隧道
  public bool InsideTunnel
  {
   get
   {
    return insideTunnel;
   }
   set
   {
    insideTunnel = value;
   }
  }
  public float Speed
  {
   get
   {
    if (crashed)
    {
     return 0f;
    }
    float num = acceleration * speedMultiplier * baseSpeed;
    // Perlin noise maps to about -1..1 and is doubled, so with acceleration 1, multiplier 1 and
    // baseSpeed 60 the result wobbles around 58 to 62.
    float f = 2f * Mathf.PerlinNoise(Time.time, 0f) - 1f;
    num += 2f * f;
    return num;
   }
  }
  public float SteerSpeed
  {
   get
   {
    if (crashed)
    {
     return 0f;
    }
    return acceleration * speedMultiplier * baseSteerSpeed;
   }
  }
  public float SpeedMultiplier
  {
   get
   {
    return speedMultiplier;
   }
   set
   {
    speedMultiplier = Mathf.Min(2f, value);
   }
  }
  private void Start()
  {
   root = base.transform.parent;
   interactLayer = LayerMask.NameToLayer("Interactable");
  }
  public void Reset()
  {
   crashed = false;
   // With accelTime 5 the ramp from 0.5 to full takes 2.5 s; Reset leaves invincibleTimer and
   // numLives unchanged.
   acceleration = 0.5f;
   speedMultiplier = 1f;
   insideTunnel = true;
   root.rotation = Quaternion.identity;
  }
  public void Revive()
  {
   crashed = false;
   // Restarts at 0.75, which is 1.25 s to full, and keeps speedMultiplier, tunnel side and
   // rotation.
   acceleration = 0.75f;
   invincibleTimer = 2f;
  }
  private float GetSteerInput()
  {
   if (!Application.isMobilePlatform)
   {
    return Input.GetAxis("Horizontal");
   }
   if (inputMode == MobileInputMode.Touch)
   {
    if (GravityOpenFlag)
    {
     return accelerometerSensitivity * Input.acceleration.x;
    }
    if (Input.touchCount <= 0)
    {
     return 0f;
    }
    // Touch on the right half steers +1 and on the left half -1; GravityOpenFlag switches touch
    // mode to tilt before this check.
    if (Input.GetTouch(0).position.x >= 0.5f * (float)Screen.width)
    {
     return 1f;
    }
    return -1f;
   }
   else
   {

    return accelerometerSensitivity * Input.acceleration.x;
   }
  }
  private void Update()
  {
   // Input is sampled once per rendered frame and stored, because FixedUpdate may run zero or
   // several times per frame.
   currentSteer = GetSteerInput();
  }
  private void FixedUpdate()
  {
   if (crashed || GameManager.CurrentState != GameManager.GameState.Playing)
   {
    return;
   }
   if (movBallUsingFlag)
   {
    moveBallControl();
   }
   // In FixedUpdate, Time.deltaTime is the fixed step: at 0.02 s and accelTime 5, each step adds
   // 0.004. The cap comes before the item multipliers, so acBall holds acceleration at 1.5, and
   // reBall alone settles near 0.396, where 0.99 × (a + 0.004) equals a.
   acceleration = Mathf.Min(1f, acceleration + Time.deltaTime / accelTime);
   if (this.acBallUsingFlag)
   {
    acceleration *= 1.5f;
   }
   if (reBallUsingFlag)
   {
    acceleration *= 0.99f;
   }
   if (invincibleTimer > 0f)
   {
    invincibleTimer -= Time.deltaTime;
   }
   float num = currentSteer * Time.deltaTime;
   if (!insideTunnel)
   {
    num = -num;
   }
   float num2 = SteerSpeed;
   if (GravityOpenFlag)
   {
    num2 *= 0.5f;
   }
   root.Rotate(Vector3.forward, num * num2, Space.Self);
   // The cast starts one radius behind and reaches 25% past this step's travel plus the sphere's
   // diameter; at Speed 60 and a 0.02 s step, d is 1.5 and the cast length is 2.5.
   float d = 1.25f * Speed * Time.deltaTime;
   RaycastHit raycastHit;
   // Only the nearest hit is handled and the branches run in order; a tagged pickup also needs its
   // component, or it falls through to the checks below.
   if (Physics.SphereCast(base.transform.position - this.collisionRadius * Vector3.forward, this.collisionRadius, Vector3.forward, out raycastHit, d + 2f * this.collisionRadius))
   {
    if (raycastHit.collider.gameObject.tag == "ball" && raycastHit.collider.gameObject.GetComponent<BallObject>())
    {
     raycastHit.collider.gameObject.GetComponent<BallObject>().makeEffect();
     return;
    }
    else if (raycastHit.collider.gameObject.tag == "crystal" && raycastHit.collider.gameObject.GetComponent<CrystalObj>())
    {
     raycastHit.collider.gameObject.GetComponent<CrystalObj>().MakeEffect();
     return;
    }
    else if (raycastHit.collider.gameObject.layer == interactLayer)
    {
     Interactable componentInParent = raycastHit.collider.gameObject.GetComponentInParent<Interactable>();
     if (componentInParent != null)
     {
      componentInParent.OnCollected();
     }
    }
    else if (numLives > 0)
    {
     acceleration = 0.3f;
     numLives--;
     invincibleTimer = 2f;
     Camera.main.SendMessage("Shake", 0.7f, SendMessageOptions.DontRequireReceiver);
     GameManager.FlashScreen(0.5f);
    }
    else if (invincibleTimer > 0f)
    {
     Camera.main.SendMessage("Shake", 0.2f, SendMessageOptions.DontRequireReceiver);
     GameManager.FlashScreen(0.5f);
    }
    else if (!isInvincible)
    {
     if (spBallUsingFlag)
     {
      return;
     }
     SoundManager.PlaySfx("Explosion");
     Camera.main.SendMessage("Shake", 0.5f, SendMessageOptions.DontRequireReceiver);
     GameManager.FlashScreen(2f);
     //gem function
     if (GameObject.Find("GameManager").GetComponent<GameManager>().FlagInsCrystal || GameObject.Find("GameManager").GetComponent<GameManager>().FlagItemsInBag)
     {
      // Instead of ending the run, this removes 2.5 s from the bonus-level timer; nothing here
      // keeps it above zero. The 2 s grace window makes one crash cost it once.
      GameObject.Find("GameManager").GetComponent<GameManager>().TimerForBonusLevel -= 2.5f;
      invincibleTimer = 2f;
      return;
     }
     crashed = true;
     GameManager.OnGameContinue();
    }
   }
  }
  /// <summary>
  /// Moves local y at 15 units per second within a band for each wall side: -8 to -1 inside, 12 to
  /// 14 outside. Bounds are checked before the step, so y can pass one by a single step; at 0.02 s,
  /// for example, -1.1 becomes -0.8.
  /// </summary>
  private void moveBallControl()
  {
   if (insideTunnel)
   {
    //is internal wall
    if (moveBallGetInputY() < 0f)
    {
     if (this.transform.localPosition.y > -8f)
     {
      this.transform.localPosition -= 15.0f * Vector3.up * Time.deltaTime;
     }
    }
    else if (moveBallGetInputY() > 0f)
    {
     if (this.transform.localPosition.y < -1f)
     {
      this.transform.localPosition += 15.0f * Vector3.up * Time.deltaTime;
     }
    }
    if (moveBallGetInputY() > 0f)
    {
     if (this.transform.localPosition.y > 10f)
     {
      this.transform.localPosition = new Vector3(0f, -8f, 0f);
     }
    }
   }
   else
   {
    //is external wall
    if (moveBallGetInputY() < 0f)
    {
     if (this.transform.localPosition.y > 12f)
     {
      this.transform.localPosition -= 15.0f * Vector3.up * Time.deltaTime;
     }
    }
    else if (moveBallGetInputY() > 0f)
    {
     if (this.transform.localPosition.y < 14f)
     {
      this.transform.localPosition += 15.0f * Vector3.up * Time.deltaTime;
     }
    }
   }
  }
  /// <summary>
  /// Mirrors GetSteerInput on the vertical axis: a touch in the top half, where screen y grows
  /// upward, gives +1, and GravityOpenFlag is not consulted.
  /// </summary>
  private float moveBallGetInputY()
  {
   if (!Application.isMobilePlatform)
   {
    return Input.GetAxis("Vertical");
   }
   if (inputMode == MobileInputMode.Touch)
   {
    if (Input.touchCount <= 0)
    {
     return 0f;
    }
    if (Input.GetTouch(0).position.y >= 0.5f * (float)Screen.height)
    {
     return 1f;
    }
    return -1f;
   }
   else
   {
    return accelerometerSensitivity * Input.acceleration.y;
   }
  }
 }
}
