/*
 * Drives the player on foot with a water hose. FixedUpdate reads movement axes from InputManager,
 * then moves and turns the transform. Update ramps the hose's particle emission, particle gravity
 * and sound toward on or off targets set by ToggleHose and ForceDisableHose. Movement follows the
 * ground, stops short of obstacles, adds a small head bob, and refuses steps that go beyond rope
 * length from the active vehicle.
 */
using UnityEngine;

public class PlayerHandler : MonoBehaviour
{
    public ParticleSystem WaterSystem;
    public Transform FireHose;
    public Transform CameraTransform;

    public bool IsHoseActive { get; set; }
    public LayerMask GroundLayers;
    public LayerMask ObstacleLayers;
    public LayerMask ExitVehicleObstacleLayers;

    /// <summary>
    /// Editing rateOverTime or gravityModifier through these module handles changes WaterSystem
    /// itself. A copied curve is therefore assigned back after each edit.
    /// </summary>
    private ParticleSystem.EmissionModule WaterEmission;
    private ParticleSystem.MainModule WaterMainModule;
    /// <summary>
    /// The Base values are the rate and gravity authored on WaterSystem, read once in Awake. The
    /// Cur values ramp toward them while the hose is on, and toward 0 emission and gravity 1 while
    /// it is off.
    /// </summary>
    private float BaseWaterEmissionRate;
    private float CurWaterEmissionRate;
    private float BaseGravityModifier;
    private float CurGravityModifier;
    private float HeadbobVal;

    private bool HeadbobRise = true;
    private Vector2 WantedRotation = Vector2.zero;

    public AudioSource WaterHoseSound;

    private bool Ready;

    private float LastYPos;

    private void Awake()
    {
        if (WaterSystem != null)
        {
            WaterEmission = WaterSystem.emission;
            WaterMainModule = WaterSystem.main;
            BaseWaterEmissionRate = WaterEmission.rateOverTime.constant;
            BaseGravityModifier = WaterMainModule.gravityModifier.constant;
            ParticleSystem.MinMaxCurve InitialRateCurve = WaterEmission.rateOverTime;
            InitialRateCurve.constant = 0f;
            WaterEmission.rateOverTime = InitialRateCurve;
            WaterEmission.enabled = true;
            Ready = true;
        }
    }

    private void FixedUpdate()
    {
        Vector2 WantedMotion = Vector2.zero;

        WantedMotion.y = InputManager.Instance.GetAcceleration(InputManager.MovementType.Movement);
        WantedMotion.x = InputManager.Instance.GetHorizontalTurn(InputManager.MovementType.Movement);

        MovePlayer(WantedMotion);
        RotatePlayer(WantedRotation);

        // Clearing here makes the look delta summed by SetWantedRotationPlayer apply to one
        // physics step only.
        WantedRotation = Vector2.zero;
    }

    private void Update()
    {
        if (IsHoseActive)
        {
            if (CurWaterEmissionRate < BaseWaterEmissionRate)
            {
                // The rate ramps up at 20 times the base rate per second, so from zero it reaches
                // full after 0.05 seconds. The clamp stops it overshooting.
                CurWaterEmissionRate += (Time.deltaTime * 20f) * BaseWaterEmissionRate;

                if (CurWaterEmissionRate >= BaseWaterEmissionRate)
                {
                    CurWaterEmissionRate = BaseWaterEmissionRate;
                }

                ParticleSystem.MinMaxCurve WaterMinMaxCurve = WaterEmission.rateOverTime;
                WaterMinMaxCurve.constant = CurWaterEmissionRate;
                WaterEmission.rateOverTime = WaterMinMaxCurve;
            }

            if (CurGravityModifier > BaseGravityModifier)
            {
                CurGravityModifier -= (Time.deltaTime * 100f) * BaseGravityModifier;

                if (CurGravityModifier <= BaseGravityModifier)
                {
                    CurGravityModifier = BaseGravityModifier;
                }

                ParticleSystem.MinMaxCurve GravityMinMaxCurve = WaterMainModule.gravityModifier;
                GravityMinMaxCurve.constant = CurGravityModifier;
                WaterMainModule.gravityModifier = GravityMinMaxCurve;
            }
        }
        else if (!IsHoseActive)
        {
            if (CurWaterEmissionRate > 0f)
            {
                // When the hose is off, the rate drains at half the base per second. From full to
                // zero takes 2 seconds, so the stream trails off after the toggle.
                CurWaterEmissionRate -= (Time.deltaTime * 0.5f) * BaseWaterEmissionRate;

                if (CurWaterEmissionRate <= 0f)
                {
                    CurWaterEmissionRate = 0f;
                }

                ParticleSystem.MinMaxCurve WaterMinMaxCurve = WaterEmission.rateOverTime;
                WaterMinMaxCurve.constant = CurWaterEmissionRate;
                WaterEmission.rateOverTime = WaterMinMaxCurve;
            }

            if (CurGravityModifier < 1f)
            {
                CurGravityModifier += (Time.deltaTime * 10f) * BaseGravityModifier;

                if (CurGravityModifier >= 1f)
                {
                    CurGravityModifier = 1f;
                }

                ParticleSystem.MinMaxCurve GravityMinMaxCurve = WaterMainModule.gravityModifier;
                GravityMinMaxCurve.constant = CurGravityModifier;
                WaterMainModule.gravityModifier = GravityMinMaxCurve;
            }
        }

        // The ratio of current to full emission drives the sound. At half the rate, volume is 0.5
        // and pitch 0.5; at a quarter, volume is 0.25 while pitch stays clamped at 0.5.
        float HoseAudioPitch = CurWaterEmissionRate / BaseWaterEmissionRate;

        // The sound stops only once the stream has fully drained and the hose is off, which is why
        // ToggleHose never stops it.
        if (HoseAudioPitch <= 0f && !IsHoseActive)
        {
            WaterHoseSound.Stop();
        }
        else
        {
            WaterHoseSound.pitch = Mathf.Clamp(HoseAudioPitch, 0.5f, 1f);
            WaterHoseSound.volume = HoseAudioPitch;
        }
    }

    public bool CanSpawnAtPosition(Vector3 Position)
    {
        return !Physics.CheckSphere(Position, 1f, ExitVehicleObstacleLayers);
    }

    public void SetSpawnPosition(Vector3 Position, Vector3 Forward)
    {
        transform.position = Position;
        transform.forward = Forward;
    }

    public void ToggleHose()
    {
        IsHoseActive = !IsHoseActive;

        if (IsHoseActive && !WaterHoseSound.isPlaying)
        {
            WaterHoseSound.Play();
        }
    }

    public void ForceDisableHose()
    {
        IsHoseActive = false;
        WaterHoseSound.Stop();

        CurWaterEmissionRate = 0f;
        CurGravityModifier = 1f;

        if (Ready)
        {
            ParticleSystem.MinMaxCurve WaterMinMaxCurve = WaterEmission.rateOverTime;
            WaterMinMaxCurve.constant = CurWaterEmissionRate;
            WaterEmission.rateOverTime = WaterMinMaxCurve;

            ParticleSystem.MinMaxCurve GravityMinMaxCurve = WaterMainModule.gravityModifier;
            GravityMinMaxCurve.constant = CurGravityModifier;
            WaterMainModule.gravityModifier = GravityMinMaxCurve;
        }
    }

    public void MovePlayer(Vector2 Delta)
    {
        Vector3 WantedPosition = transform.position;
        WantedPosition += transform.forward * Delta.y;
        WantedPosition += transform.right * Delta.x;

        RaycastHit HitPoint = new RaycastHit();

        // The ray casts from 20 units above the player, 100 units down on GroundLayers. This finds
        // ground up to 20 units higher or 80 lower, and the player stands 1.5 units above the hit.
        if (Physics.Raycast(transform.position + (Vector3.up * 20f), Vector3.down, out HitPoint, 100f, GroundLayers))
        {
            WantedPosition.y = HitPoint.point.y + 1.5f;
        }
        else
        {
            WantedPosition.y = LastYPos;
        }

        RaycastHit WallHitPoint = new RaycastHit();

        // The obstacle line runs along the step direction, extended 1 unit behind the current
        // position and 1 unit past the target, so walls just beyond the step are caught too.
        Vector3 WallRaycastPos = (WantedPosition - transform.position).normalized;
        Vector3 WallStartPos = transform.position - (WallRaycastPos * 1f);
        Vector3 WallEndPos = WantedPosition + (WallRaycastPos * 1f);

        if (Physics.Linecast(WallStartPos, WallEndPos, out WallHitPoint, ObstacleLayers))
        {
            // On a hit, the target's x and z move to 1 unit out along the surface normal; y keeps
            // the ground height.
            Vector3 NearestPosition = WallHitPoint.point + (WallHitPoint.normal * 1f);
            WantedPosition.x = NearestPosition.x;
            WantedPosition.z = NearestPosition.z;
        }

        LastYPos = WantedPosition.y;

        if (Mathf.Approximately(Delta.magnitude, 0f))
        {
            if (HeadbobVal > 0f)
            {
                HeadbobVal -= Time.deltaTime;

                if (HeadbobVal <= 0f)
                {
                    HeadbobVal = 0f;
                }
            }
            else if (HeadbobVal < 0f)
            {
                HeadbobVal += Time.deltaTime;

                if (HeadbobVal >= 0f)
                {
                    HeadbobVal = 0f;
                }
            }
        }
        else
        {
            // While moving, the bob changes at 7 times the input magnitude per second. At
            // magnitude 1 it rises from 0 to 1 in about 0.14 seconds, then falls to -0.5 and turns
            // again.
            HeadbobVal += (!HeadbobRise ? -Time.deltaTime : Time.deltaTime) * (Delta.magnitude * 7f);

            if (HeadbobRise && HeadbobVal >= 1f)
            {
                HeadbobRise = false;
                HeadbobVal = 1f;
            }
            else if (!HeadbobRise && HeadbobVal <= -0.5f)
            {
                HeadbobRise = true;
                HeadbobVal = -0.5f;
            }
        }

        Vector3 VehiclePosition = VehicleManager.Instance.GetActiveVehicle().Container.transform.position;
        float Dist1 = Vector3.Distance(transform.position, VehiclePosition);
        float Dist2 = Vector3.Distance(WantedPosition, VehiclePosition);

        // A step is allowed while the player is within MaxRopeDistance of the active vehicle, or
        // when the step does not take the player farther away. This lets a player past the limit
        // still walk back.
        if (Dist1 <= RopeHandler.Instance.MaxRopeDistance || Dist2 <= Dist1)
        {
            // Each step covers 7 times deltaTime of the gap to the target, which is 14% at a 0.02
            // step. The bob is added scaled by 0.01, so it shifts the player at most 0.01 units.
            transform.position = Vector3.Lerp(transform.position, WantedPosition, 7f * Time.deltaTime) + (Vector3.up * HeadbobVal * 0.01f);
        }
        else
        {
            // A blocked step leaves the position unchanged and shows a message that the hose is
            // too short to go farther from the vehicle.
            IngameMessageManager.Instance.ShowMessage("消防水管长度不够，不能离消防车再远了，回到消防车内移动它。", 5f, 1f, false);
        }
    }

    public void RotatePlayer(Vector2 Delta)
    {
        Vector3 WantedRotation = transform.eulerAngles + new Vector3(Mathf.Clamp(Delta.y, -90f, 90f), -Delta.x, 0f);

        // eulerAngles.x lies in 0 to 360. A value from 90 to 180 is past straight down and is
        // pinned to 90; a value from 180 to 270 is past straight up and is pinned to 270.
        if (WantedRotation.x >= 90f && WantedRotation.x <= 180f)
        {
            WantedRotation.x = 90f;
        }

        if (WantedRotation.x >= 180f && WantedRotation.x <= 270f)
        {
            WantedRotation.x = 270f;
        }

        transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, WantedRotation, 13f * Time.deltaTime);
    }

    public void SetWantedRotationPlayer(Vector2 Delta)
    {
        // Input is subtracted, scaled by deltaTime and RotationSensitivity, and summed until the
        // next FixedUpdate uses it.
        WantedRotation -= (Delta * Time.deltaTime) * GameManager.Instance.RotationSensitivity;
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public Quaternion GetRotation()
    {
        return transform.rotation;
    }

    public Vector3 GetCameraPosition()
    {
        return CameraTransform.position;
    }

    public Quaternion GetCameraRotation()
    {
        return CameraTransform.rotation;
    }
}
