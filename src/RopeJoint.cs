/*
 * Positions one joint of a hose rope. A joint fixed at the previous end follows the active
 * vehicle's HoseConnectionPoint, and one fixed at the next end follows ConnectedTransformNext;
 * both are kinematic. Any other joint sits midway between its two neighbours in x and z, at a
 * height taken from a ground raycast.
 */
using UnityEngine;

public class RopeJoint : MonoBehaviour
{
    public Transform ConnectedTransformPrev;
    public Transform ConnectedTransformNext;
    public bool IsFixedJointPrev;
    public bool IsFixedJointNext;

    private Rigidbody SelfRigidbody;
    private float TimeSinceRaycastPos;
    private bool CanBeRopeAligned;
    private float WantedYPosition;

    public int RopeID;

    private void Awake()
    {
        SelfRigidbody = GetComponent<Rigidbody>();
    }

    private void OnEnable()
    {
        if (IsFixedJointPrev)
        {
            ConnectedTransformPrev = VehicleManager.Instance.GetActiveVehicle().HoseConnectionPoint;
            SelfRigidbody.position = ConnectedTransformPrev.position;
            SelfRigidbody.isKinematic = true;
        }
        else if (IsFixedJointNext)
        {
            SelfRigidbody.position = ConnectedTransformNext.position;
            SelfRigidbody.isKinematic = true;
        }
        else
        {
            SelfRigidbody.position = GameManager.Instance.Player.transform.position;
            transform.position = GameManager.Instance.Player.transform.position;
            CanBeRopeAligned = true;
            DoGroundAlignment();
        }
    }
  
    private void FixedUpdate()
    {
        if (IsFixedJointPrev)
        {
            SelfRigidbody.position = ConnectedTransformPrev.position;
        }
        else if (IsFixedJointNext)
        {
            SelfRigidbody.position = ConnectedTransformNext.position;
        }
        else
        {
            Vector3 FinalPos = Vector3.Lerp(ConnectedTransformPrev.position, ConnectedTransformNext.position, 0.5f);
            FinalPos.y = WantedYPosition;
            SelfRigidbody.MovePosition(FinalPos);
        }
    }

    private void Update()
    {
        if (CanBeRopeAligned)
        {
            TimeSinceRaycastPos += Time.deltaTime;

            // OnEnable's DoGroundAlignment leaves the timer at this threshold of 0.1 times RopeID.
            // The check therefore passes and re-aligns the joint on each frame after that.
            if (TimeSinceRaycastPos >= 0.1f * RopeID)
            {
                DoGroundAlignment();
            }
        }
    }

    public void DoGroundAlignment()
    {
        RaycastHit HitPoint = new RaycastHit();

        // The ray casts 100 units down from 50 above, on the player's GroundLayers, and the joint
        // is kept 0.1 above the hit. A miss keeps the last height, which starts at 0.
        if (Physics.Raycast(transform.position + (Vector3.up * 50f), Vector3.down, out HitPoint, 100f, GameManager.Instance.Player.GroundLayers))
        {
            WantedYPosition = HitPoint.point.y + 0.1f;
        }

        TimeSinceRaycastPos = 0.1f * RopeID;
    }
}
