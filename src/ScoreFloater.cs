/*
 * A pooled score floater (DropsByClass.SpawnFloater): it shows the points or the text it is given,
 * in the colour it is given or its own, rises for lifeSeconds and goes back to its pool.
 */
using UnityEngine;

public class ScoreFloater : MonoBehaviour {
	public float riseSpeed = 10f; // world units a second
	public float lifeSeconds = 1.5f;

	private exSpriteFont font;
	private Color defaultColor;
	private float spawnTime;
	private Transform trans;

	void Awake() {
		trans = transform;
		font = GetComponent<exSpriteFont>();
		defaultColor = renderer.material.color;
		AwakeOrSpawned();
	}

	void OnSpawned() {
		AwakeOrSpawned();
	}

	private void AwakeOrSpawned() {
		spawnTime = Time.time;
		TextColor = defaultColor; // a reused floater drops the colour it was last given
	}

	void Update() {
		trans.position += Vector3.up * (riseSpeed * Time.deltaTime);

		if (Time.time - spawnTime >= lifeSeconds) {
			DTUtility.DespawnAndReparentIntoPool(trans); // SpawnFloater moved it under floaterParent
		}
	}

	public int Points {
		set {
			Text = DTUtility.CommafyInt(value);
		}
	}

	public string Text {
		set {
			font.text = value;
		}
	}

	public Color TextColor {
		set {
			renderer.material.color = value;
		}
	}
}
