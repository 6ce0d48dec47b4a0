/*
 * Turns player steering and acceleration input into a VehicleController's steer, throttle, brake
 * and handbrake inputs each frame. The vehicle's signed speed picks the mode: reversing, driving
 * forward, or nearly stopped. Throttle pushed against the current direction of travel becomes
 * braking, and any leftover throttle is written last. Outside vehicle mode the car is held with
 * full brakes.
 */
using UnityEngine;

namespace BRIDAVEX
{
    public class VehicleStandardInput : MonoBehaviour
    {
        public VehicleController target;			//target to control

        /// <summary>
        /// Falls back to a VehicleController on the same GameObject only when no target was
        /// assigned.
        /// </summary>
        void OnEnable()
        {
            //Get the VehicleController
            if (target == null)
            {
                target = GetComponent<VehicleController>();
            }
        }

        private void Update()
        {
            if (target == null)
            {
                return;
            }
            // Returning early leaves steerInput and throttleInput at whatever values were last
            // written.
            if (!GameManager.Instance.IsInVehicleMode)
            {
                target.brakeInput = 1f;
                target.handbrakeInput = 1f;
                return;
            }
            float steer = InputManager.Instance.GetHorizontalTurn(InputManager.MovementType.Both);
            float throttle = InputManager.Instance.GetAcceleration(InputManager.MovementType.Both);

            // Reversing: forward throttle brakes instead of driving, while no input applies a
            // light 0.1 brake.
            if (target.speed <= -1)
            {
                if (throttle > 0)
                {
                    target.brakeInput = Mathf.Abs(throttle);
                    throttle = 0;
                }else if (throttle == 0)
                {
                    target.brakeInput = 0.1f;
                }
                else
                {
                    target.brakeInput = 0f;
                }
                target.handbrakeInput = 0;
            }
            else if (target.speed >= 1)
            {
                if (throttle < 0)
                {
                    // Example: at speed 12 with steer 0.5 and throttle -0.8, the handbrake gets
                    // 0.8 and the brake is released.
                    if((steer >0.1f || steer <-0.1f) && (target.speed >= 10))
                    {
                        target.handbrakeInput = Mathf.Abs(throttle);
                        target.brakeInput = 0;
                        // Clamp01 of a negative throttle gives 0, so no reverse drive is sent
                        // during the handbrake turn.
                        throttle = Mathf.Clamp01(throttle);
                    }
                    else
                    {
                        target.handbrakeInput = 0f;
                        target.brakeInput = Mathf.Abs(throttle);
                        throttle = 0f;
                    }
                }else if (throttle > 0)
                {
                    target.brakeInput = 0f;
                    target.handbrakeInput = 0;
                }
                else
                {
                    target.brakeInput = 0.1f;
                    target.handbrakeInput = 0;
                }
            }
            else
            {
                // Between -1 and 1 speed with no input, both brakes hold the car; any throttle
                // releases them so its sign sets the direction.
                if(throttle == 0)
                {
                    target.brakeInput = 1f;
                    target.handbrakeInput = 1f;
                }
                else
                {
                    target.brakeInput = 0f;
                    target.handbrakeInput = 0f;
                }
            }
            target.steerInput = steer;
            target.throttleInput = throttle;
        }

    }
}
