/*
 * Reacts to collisions on one ragdoll limb. Hitting a wall flips the ragdoll's walking direction,
 * hitting a spike detaches the limb, and a hard impact flashes the sprite red through a coroutine.
 * Detach calls Dead on the ragdoll for the torso and head pieces. For any other limb it disables
 * the joint, spawns two blood effects that last two seconds, unparents the limb, and asks the
 * Ragdoll to rebuild its body list. The isAddedBlood flags let each blood effect appear at most
 * once per object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ContactWithRagdoll : MonoBehaviour {
	public float minAngleHingeJoint;
	public float maxAngleHingeJoint;
	bool isAnimatedColor = false;
	public bool ignoreContact;
	Color colorNormal;
	Color colorDamage;
	SpriteRenderer sr;
	Rigidbody2D body;
	public bool isAddedBloodBegin;
	public bool isAddedBloodEnd;

	// Use this for initialization
	void Start () {
		sr = GetComponent<SpriteRenderer>();

		colorNormal = Color.black;
		colorDamage = new Color(0.75f, 0, 0);
	}

	void OnCollisionEnter2D(Collision2D coll)
    {
		// Detached limbs are no longer in the ragdoll's body list, so they ignore walls, spikes
		// and damage flashes.
		if (GameManager.instance.ragdoll.IsRagdollPart(this) == false) {
			return;
		}

		Ragdoll ragdoll = FindObjectOfType<Ragdoll>();

		if (coll.gameObject.tag == "WallRight") {
            ragdoll.ChangeDirectionToLeft();
        } else if (coll.gameObject.tag == "WallLeft") {
            ragdoll.ChangeDirectionToRight();
        } else if (coll.gameObject.tag == "Spike") {
            Detach();
        }

        // Wall and spike handling above runs on any contact, but only impacts with a relative
        // speed of 7 or more flash the sprite.
        if (coll.relativeVelocity.magnitude < 7) {
            return;
        }

        // A flash that is already running is not restarted.
        if (isAnimatedColor) {
            return;
        }

        StartCoroutine(ViewDamage());
    }

	/// <summary>
	/// Fades from black to dark red over 0.4 s, then back over another 0.4 s. For example, at 0.6 s
	/// elapsed the factor is (0.6 - 0.4) / 0.4 = 0.5, halfway back to black.
	/// </summary>
	public IEnumerator ViewDamage() {
		isAnimatedColor = true;

		float ElapsedTime = 0.0f;
        float TotalTime = 0.4f;
        while (ElapsedTime < TotalTime * 2)
        {
            ElapsedTime += Time.deltaTime;
            if (ElapsedTime < TotalTime) {
                sr.color = Color.Lerp(colorNormal, colorDamage, (ElapsedTime / TotalTime));
            } else {
                sr.color = Color.Lerp(colorDamage, colorNormal, (ElapsedTime - TotalTime) / TotalTime);
            }
            yield return null;
        }

		isAnimatedColor = false;
	}

	public void Detach() {
		HingeJoint2D hingeJoint = GetComponent<HingeJoint2D>();
		WheelJoint2D wheelJoint = GetComponent<WheelJoint2D>();

		if (name == "telo3_1" || name == "telo3_2" || name == "telo3_3" || name == "golova") {
			GameManager.instance.ragdoll.Dead();
		} else {
			if (GameManager.instance.ragdoll.IsRagdollPart(this)) {
				GameManager.instance.ragdoll.DetachPart();
			}

			AddBloodToBegin(gameObject.transform);
			// The end effect goes on the body that this limb's joint connects to. The hinge joint
			// is used when present, and the wheel joint otherwise.
			AddBloodToEnd((hingeJoint ? hingeJoint : (Joint2D)wheelJoint).connectedBody.gameObject.transform);

			if (hingeJoint) {
				hingeJoint.enabled = false;
			}
			if (wheelJoint) {
				wheelJoint.enabled = false;
			}

			// Unparenting takes the limb out of the ragdoll hierarchy, so the RefreshBodies call
			// below no longer collects it.
			gameObject.transform.parent = null;

			GameManager.instance.ragdoll.RefreshBodies();
		}
	}

	void AddBloodToBegin(Transform parent) {
		if (isAddedBloodBegin) {
			return;
		}

		isAddedBloodBegin = true;

		GameObject n = Instantiate<GameObject>(GameManager.instance.ragdoll.prefabBloodBegin, parent);
		n.transform.localPosition = Vector3.zero;
		Destroy(n, 2);
	}

	void AddBloodToEnd(Transform parent) {
		ContactWithRagdoll cwr = parent.GetComponent<ContactWithRagdoll>();
		if (cwr) {
			if (cwr.isAddedBloodEnd) {
				return;
			}
			
			cwr.isAddedBloodEnd = true;

			GameObject n = Instantiate<GameObject>(GameManager.instance.ragdoll.prefabBloodEnd, parent);
			// Places the effect at this limb's local position, inside the connected body's
			// transform.
			n.transform.localPosition = transform.localPosition;
			Destroy(n, 2);
		}
	}
}
