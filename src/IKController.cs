/*
 * Pins a character's hands, elbows and feet to assigned target transforms during the Animator's IK
 * pass, so the animated pose reaches those points.
 */
using UnityEngine;

public class IKController : MonoBehaviour {

    public Transform leftIKHand;
    public Transform rightIKHand;
    
    public Transform leftIKElbow;
    public Transform rightIKElbow;
    
    public Transform leftIKFoot;
    public Transform rightIKFoot;

    public Animator anim;

    void Awake () {
	    anim = GetComponent<Animator>(); 
	}
	
	
    /// <summary>
    /// Unity calls this only when IK Pass is enabled on an Animator layer. A weight of 1 makes each
    /// hand and foot take its target's position and rotation fully, overriding the animation, while
    /// the elbow hints pull each arm's bend toward its elbow target. Every target field must be
    /// assigned, since each one is read on every IK pass.
    /// </summary>
    void OnAnimatorIK () {
        anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
        anim.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
        anim.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1);
        anim.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
        anim.SetIKPosition(AvatarIKGoal.LeftHand, leftIKHand.position);
        anim.SetIKPosition(AvatarIKGoal.RightHand, rightIKHand.position);
        anim.SetIKRotation(AvatarIKGoal.LeftHand, leftIKHand.rotation);
        anim.SetIKRotation(AvatarIKGoal.RightHand, rightIKHand.rotation);
        anim.SetIKHintPositionWeight(AvatarIKHint.LeftElbow, 1);
        anim.SetIKHintPositionWeight(AvatarIKHint.RightElbow, 1);
        anim.SetIKHintPosition(AvatarIKHint.LeftElbow, leftIKElbow.position);
        anim.SetIKHintPosition(AvatarIKHint.RightElbow, rightIKElbow.position);
        //leg

        anim.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1);
        anim.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1);
        anim.SetIKPosition(AvatarIKGoal.LeftFoot, leftIKFoot.position);
        anim.SetIKPosition(AvatarIKGoal.RightFoot, rightIKFoot.position);
        anim.SetIKRotationWeight(AvatarIKGoal.LeftFoot,1);
        anim.SetIKRotationWeight(AvatarIKGoal.RightFoot,1);
        anim.SetIKRotation(AvatarIKGoal.LeftFoot,leftIKFoot.rotation);
        anim.SetIKRotation(AvatarIKGoal.RightFoot,rightIKFoot.rotation);
	
	}
}
