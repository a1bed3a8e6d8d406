/*
 * Blends the rider's hands and feet between IK targets and keyed attack animations. Update maps Z,
 * X, N and M to left kick, right kick, left attack and right attack. Each of these sets a Free
 * flag and fires an Animator trigger, and the matching _End method clears the flag. OnAnimatorIK
 * pins every limb to its IKPoints transform at full weight, then drops the weight to zero for any
 * limb whose flag is set, so the animation moves that limb instead.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class RiderAnimScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by each instance, so it refers to the rider that woke last.
    /// </summary>
    public static RiderAnimScript Agent;

    /// <summary>
    /// Fetched in Start; RequireComponent ensures an Animator exists on this object.
    /// </summary>
    protected Animator RiderAnim;

    [HideInInspector]
    public IKPointsClass IKPoints;

    [HideInInspector]
    public bool FreeLeftHand;

    [HideInInspector]
    public bool FreeRightHand;

    [HideInInspector]
    public bool FreeLeftLeg;

    [HideInInspector]
    public bool FreeRightLeg;

    void Awake() {
        Agent = this;
    }

    void Start() {
        RiderAnim = GetComponent<Animator>();
    }

    void Update()
    {
        // GetKeyDown is true only in the frame the key goes down, so holding a key fires the
        // trigger once.
        if (Input.GetKeyDown(KeyCode.Z))
        {
            OnKickLeft();
        }

        if (Input.GetKeyDown(KeyCode.X))
        {
            OnKickRight();
        }

        if (Input.GetKeyDown(KeyCode.N))
        {
            OnAttackLeft();
        }

        if (Input.GetKeyDown(KeyCode.M))
        {
            OnAttackRight();
        }
    }

    public void OnKickLeft()
    {
        FreeLeftLeg = true;
        RiderAnim.SetTrigger("KickLeft");
    }

    public void OnKickLeft_End()
    {
        FreeLeftLeg = false;
    }

    public void OnKickRight()
    {
        FreeRightLeg = true;
        RiderAnim.SetTrigger("KickRight");
    }

    public void OnKickRight_End()
    {
        FreeRightLeg = false;
    }

    public void OnAttackLeft()
    {
        // A left attack also frees the left leg; OnAttackLeft_End returns both to IK.
        FreeLeftHand = FreeLeftLeg = true;
        RiderAnim.SetTrigger("AttackLeft");
    }

    public void OnAttackLeft_End()
    {
        FreeLeftHand = FreeLeftLeg = false;
    }

    public void OnAttackRight()
    {
        FreeRightHand = true;
        RiderAnim.SetTrigger("AttackRight");
    }

    public void OnAttackRight_End()
    {
        FreeRightHand = false;
    }

    private void OnAnimatorIK()
    {
        // All weights are reset to 1 on every pass; the Free checks below must come after this so
        // that their zero weights win.
        RiderAnim.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
        RiderAnim.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1);
        RiderAnim.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
        RiderAnim.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
        RiderAnim.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1);
        RiderAnim.SetIKRotationWeight(AvatarIKGoal.RightFoot, 1);
        RiderAnim.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1);
        RiderAnim.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 1);

        if (IKPoints.leftHand != null)
        {
            RiderAnim.SetIKPosition(AvatarIKGoal.LeftHand, IKPoints.leftHand.position);
            RiderAnim.SetIKRotation(AvatarIKGoal.LeftHand, IKPoints.leftHand.rotation);
        }

        if (IKPoints.rightHand != null)
        {
            RiderAnim.SetIKPosition(AvatarIKGoal.RightHand, IKPoints.rightHand.position);
            RiderAnim.SetIKRotation(AvatarIKGoal.RightHand, IKPoints.rightHand.rotation);
        }

        if (IKPoints.rightFoot != null)
        {
            RiderAnim.SetIKPosition(AvatarIKGoal.RightFoot, IKPoints.rightFoot.position);
            RiderAnim.SetIKRotation(AvatarIKGoal.RightFoot, IKPoints.rightFoot.rotation);
        }

        if (IKPoints.leftFoot != null)
        {
            RiderAnim.SetIKPosition(AvatarIKGoal.LeftFoot, IKPoints.leftFoot.position);
            RiderAnim.SetIKRotation(AvatarIKGoal.LeftFoot, IKPoints.leftFoot.rotation);
        }

        // Zeroing both weights hands the left hand back to the animation for the current attack.
        if (FreeLeftHand)
        {
            RiderAnim.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0);
            RiderAnim.SetIKRotationWeight(AvatarIKGoal.LeftHand, 0);
        }

        if (FreeRightHand)
        {
            RiderAnim.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
            RiderAnim.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);
        }

        if (FreeLeftLeg)
        {
            RiderAnim.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 0);
            RiderAnim.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 0);
        }

        if (FreeRightLeg)
        {
            RiderAnim.SetIKPositionWeight(AvatarIKGoal.RightFoot, 0);
            RiderAnim.SetIKRotationWeight(AvatarIKGoal.RightFoot, 0);
        }
    }

    [System.Serializable]
    public class IKPointsClass
    {
        public Transform rightHand;
        public Transform leftHand;
        public Transform rightFoot;
        public Transform leftFoot;
    }
}
