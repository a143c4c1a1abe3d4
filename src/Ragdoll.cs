/*
 * Drives a 2D sprite ragdoll. It keeps a list of the Rigidbody2D bodies on objects carrying
 * ContactWithRagdoll, and every frame shifts all their x velocities so the telo3_1 piece walks at
 * a fixed speed in the current direction. Jump, direction changes and damage use that same list.
 * RefreshBodies rebuilds it after a limb is unparented, and Dead empties it for good. Awake
 * converts hinge limits into each part's rotated frame, Start applies the selected skin, and
 * helpers toggle kinematic mode, push every body and search the hierarchy by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ragdoll : MonoBehaviour {
	bool isFly;
	bool isDead;

    public SpriteRenderer golova;
    public SpriteRenderer l_noga_bot;
    public SpriteRenderer l_noga_top;
    public SpriteRenderer r_noga_bot;
    public SpriteRenderer r_noga_top;
    public SpriteRenderer l_ruka_bot;
    public SpriteRenderer l_ruka_top;
    public SpriteRenderer l_stopa;
    public SpriteRenderer r_ruka_bot;
    public SpriteRenderer r_ruka_top;
    public SpriteRenderer r_stopa;
    public SpriteRenderer telo_top;
    public SpriteRenderer telo_mid;
    public SpriteRenderer telo_bot;

	[Header("Prefabs blood")]
	public GameObject prefabBloodBegin;
	public GameObject prefabBloodEnd;

	public AudioClip audioClipDamage;
	public AudioClip audioClipDead;
	public AudioClip audioClipJump;
	public AudioClip audioClipChangeDirection;
	public AudioSource audioSourceDamage;
	public AudioSource audioSourceJump;

	public static Transform ragdollMain = null;

	bool isMoveRight = true;

	// Use this for initialization
	void Awake () {
		// Corrects every hinge limit in the hierarchy once, before Start builds the body list.
		RecurseFixJointsLimit(transform);
	}

	/// <summary>
	/// Only rigidbodies on objects that also carry ContactWithRagdoll are added, and only these are
	/// moved by Update and Jump.
	/// </summary>
	private List<Rigidbody2D> bodies = new List<Rigidbody2D>();

	void Start() {
		RefreshBodies();
		RefreshSkin();
    }

	public void RefreshSkin() {
		if (SkinsManager.instance) {
			// Left and right limbs receive the same sprite for each piece. With no manager or no
			// matching skin, the sprites stay unchanged.
			SkinInfo info = SkinsManager.instance.GetSkinInfo(SkinsManager.instance.selectedSkin);
			if (info != null) {
				golova.sprite = info.golova;
				l_noga_bot.sprite = info.noga_bot;
				l_noga_top.sprite = info.noga_top;
				r_noga_bot.sprite = info.noga_bot;
				r_noga_top.sprite = info.noga_top;
				l_ruka_bot.sprite = info.ruka_bot;
				l_ruka_top.sprite = info.ruka_top;
				l_stopa.sprite = info.stopa;
				r_ruka_bot.sprite = info.ruka_bot;
				r_ruka_top.sprite = info.ruka_top;
				r_stopa.sprite = info.stopa;
				telo_top.sprite = info.telo_top;
				telo_mid.sprite = info.telo_mid;
				telo_bot.sprite = info.telo_bot;
			}
		}
    }
    
    public void RefreshBodies() {
		// After death the list stays empty, so the ragdoll is no longer driven.
		if (isDead) {
			return;
		}

		bodies.Clear();
		RecurseRefreshBodies(transform);
	}

	public void DetachPart() {
		if (isDead) {
			return;
		}

		audioSourceDamage.clip = audioClipDamage;
		audioSourceDamage.Play();

		Debug.Log("audioClip Damage");
	}

	void RecurseRefreshBodies(Transform obj) {
		ContactWithRagdoll cwr = obj.GetComponent<ContactWithRagdoll>();
		if (cwr) {
			Rigidbody2D body = cwr.GetComponent<Rigidbody2D>();
			if (body) {
				bodies.Add(body);
			}
		}

		foreach (Transform child in obj) {
			RecurseRefreshBodies(child);
		}
	}

	/// <summary>
	/// Shifts each hinge's limits by the part's local z rotation and wraps them into [-180, 180].
	/// It mirrors them when the ragdoll root (not the part) has a negative x scale, and swaps them
	/// if min ends up above max. For example, limits -30..45 on a part rotated 350 degrees become
	/// 320 → -40 and 395 → 35.
	/// </summary>
	void RecurseFixJointsLimit(Transform obj) {
		HingeJoint2D joint = obj.GetComponent<HingeJoint2D>();
		if (joint) {
			JointAngleLimits2D limits = joint.limits;
			float diff = obj.transform.localEulerAngles.z;
			limits.min = FixedAngle(limits.min + diff);
			limits.max = FixedAngle(limits.max + diff);
			if (transform.localScale.x < 0) {
				limits.min = FixedAngle(-limits.min);
				limits.max = FixedAngle(-limits.max);
			}
			if (limits.min > limits.max) {
				float t = limits.min;
				limits.min = limits.max;
				limits.max = t;
			}
			joint.limits = limits;
		}

		foreach (Transform child in obj) {
			RecurseFixJointsLimit(child);
		}
	}

	/// <summary>
	/// Wraps by whole turns, so 540 becomes 180 and -190 becomes 170.
	/// </summary>
	float FixedAngle(float value) {
		while (value > 180) {
			value -= 360;
		}

		while (value < -180) {
			value += 360;
		}

		return value;
	}

	public Rigidbody2D EnablePhysic(string bodyNameReturn) {
		return RecursePhysicsOffOn(transform, true, bodyNameReturn);
	}

	public void DisablePhysic() {
		RecursePhysicsOffOn(transform, false, "");
	}

	/// <summary>
	/// Sets isKinematic on every rigidbody in the subtree; enabling physics means non-kinematic.
	/// Returns the body whose name matches, where a match found later in the depth-first walk
	/// replaces an earlier one, or null if none matches.
	/// </summary>
	Rigidbody2D RecursePhysicsOffOn(Transform obj, bool value, string bodyNameReturn) {
		Rigidbody2D body = obj.GetComponent<Rigidbody2D>();
		Rigidbody2D output = null;
		if (body) {
			body.isKinematic = !value;
			if (body.name.CompareTo(bodyNameReturn) == 0) {
				output = body;
			}
		}

		foreach (Transform child in obj) {
			Rigidbody2D found = RecursePhysicsOffOn(child, value, bodyNameReturn);
			if (found) {
				output = found;
			}
		}

		return output;
	}

	public void AddForceTo(float force) {
		// Turning physics on for the whole ragdoll is a side effect of finding the head.
		var head = EnablePhysic("golova");
		head.AddForce(Vector2.right * force * 1000);
		Debug.Log("rig body force = " + head.gameObject.name);
    }
    
    public void AddForceToAll(Vector2 force) {
        AddForceRecursive(transform, force);
        isFly = true;
    }

    /// <summary>
    /// Reaches every rigidbody in the hierarchy, not just the listed bodies. Each one gets the
    /// force scaled by a random 0.9–1.1 and a negative torque of about 50.
    /// </summary>
    void AddForceRecursive(Transform obj, Vector2 force) {
		Rigidbody2D body = obj.GetComponent<Rigidbody2D>();
		if (body) {
			body.AddForce(force * Random.Range(0.9f, 1.1f));
			body.AddTorque(-50 * Random.Range(0.9f, 1.1f));
			body.angularDrag = 0.5f;
		}

		foreach (Transform child in obj) {
			AddForceRecursive(child, force);
		}
	}

	public bool IsFly() {
		return isFly;
	}

	public Transform FindTransformOfName(string name) {
		return RecurseFindTransformOfName(transform, name);
	}

	/// <summary>
	/// Depth-first search that checks the node itself before its children and returns the first
	/// match.
	/// </summary>
	Transform RecurseFindTransformOfName(Transform obj, string name) {
		if (obj.name.CompareTo(name) == 0) {
			return obj;
		}

		foreach (Transform child in obj) {
			Transform found = RecurseFindTransformOfName(child, name);
			if (found) {
				return found;
			}
		}

		return null;
	}

	float speedX = 2;
	float jumpForce = 7;

	/// <summary>
	/// Adds the same amount to every body's y velocity so the fastest-rising body ends at exactly
	/// jumpForce. For example, if the highest y velocity is 2, every body gains 5.
	/// </summary>
	public void Jump() {
		float maxVelocityY = -1000000f;

		foreach (Rigidbody2D b in bodies) {
			if (b.velocity.y > maxVelocityY) {
				maxVelocityY = b.velocity.y;
			}
		}

		float overJumpForce = jumpForce - maxVelocityY;

		foreach (Rigidbody2D b in bodies) {
			b.velocity = new Vector2(b.velocity.x, b.velocity.y + overJumpForce);
		}

		audioSourceJump.clip = audioClipJump;
		audioSourceJump.Play();
	}

	/// <summary>
	/// Adds the gap between ±speedX and telo3_1's x velocity to every body, so the ragdoll keeps
	/// its shape while that piece moves at speedX. For example, telo3_1 moving right at 0.5 gives
	/// every body +1.5.
	/// </summary>
	void Update() {
		if (isMoveRight) {
			float velocityX = -1000000;
			foreach (Rigidbody2D b in bodies) {
				if (b.gameObject.name == "telo3_1") {
					velocityX = b.velocity.x;
				}
			}

			float overSpeedX = speedX - velocityX;

			foreach (Rigidbody2D b in bodies) {
				b.velocity = new Vector2(b.velocity.x + overSpeedX, b.velocity.y);
			}
		} else {
			float velocityX = 1000000;
			foreach (Rigidbody2D b in bodies) {
				if (b.gameObject.name == "telo3_1") {
					velocityX = b.velocity.x;
				}
			}

			float overSpeedX = -speedX - velocityX;

			foreach (Rigidbody2D b in bodies) {
				b.velocity = new Vector2(b.velocity.x + overSpeedX, b.velocity.y);
			}
		}
	}

	public void ChangeDirection() {
		isMoveRight = !isMoveRight;
	}

	/// <summary>
	/// Only a real change of direction refreshes the spikes and plays the sound, so repeated wall
	/// contacts while already facing that way do nothing.
	/// </summary>
	public void ChangeDirectionToRight() {
		if (isMoveRight) {
			return;
		}

		isMoveRight = true;
		GameManager.instance.RefreshSpikes(isMoveRight);

		audioSourceJump.clip = audioClipChangeDirection;
		audioSourceJump.Play();
	}

	public void ChangeDirectionToLeft() {
		if (isMoveRight == false) {
			return;
		}

		isMoveRight = false;
		GameManager.instance.RefreshSpikes(isMoveRight);

		audioSourceJump.clip = audioClipChangeDirection;
		audioSourceJump.Play();
	}

	public bool IsMoveRight() {
		return isMoveRight;
	}

	/// <summary>
	/// Detached parts, and all parts after death, are not in the list and return false.
	/// </summary>
	public bool IsRagdollPart(ContactWithRagdoll cwr) {
		Rigidbody2D body = cwr.GetComponent<Rigidbody2D>();

		if (body) {
			return bodies.Contains(body);
		} else {
			return false;
		}
	}

	/// <summary>
	/// The guard makes game over and the death sound happen once. Clearing bodies stops Update and
	/// Jump from moving the ragdoll, and RefreshBodies will not refill the list.
	/// </summary>
	public void Dead() {
		if (isDead) {
			return;
		}

		isDead = true;

		bodies.Clear();

		GameManager.instance.ShowGameOver();

		audioSourceDamage.clip = audioClipDead;
		audioSourceDamage.Play();

		Debug.Log("audioClip Dead");
	}

	/// <summary>
	/// Searches only the live body list, so detached parts, or any part after death, return null.
	/// </summary>
	public Rigidbody2D GetBody(string name) {
		foreach (Rigidbody2D body in bodies) {
			if (body.gameObject.name == name) {
				return body;
			}
		}

		return null;
	}

	public bool IsDead() {
		return isDead;
	}
}
