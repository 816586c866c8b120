/*
 * Covers each glade with a generated fog mesh once the game is ready. When a glade is revealed, it
 * destroys that glade's mesh and plays one shared particle effect at the glade's centre, scaled by
 * its field count. The fog dictionary links each glade state to its mesh.
 */
using Rendania;
using Rendania.Model.State;
using Rendania.View.Utils;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class FogController : GameMB {

	[SerializeField] private MeshGridShapeGenerator prefab;
	[SerializeField] private ParticleSystem revealEffect;
	[SerializeField] private FogParticleSize[] sizes;


	void Start() {
		if (Controller == null) {
			return;
		}
		CallWhenGameReady(SetUp);
	}

	private void SetUp() {
		PrepareForReavel();
		SetUpInitialFog();
	}

	private void PrepareForReavel() {
		GladesService.OnGladeRevealed.Subscribe(OnGladRevealed).AddTo(this);
	}

	private void SetUpInitialFog() {
		foreach(var glade in GladesService.Glades) {
			fog.Add(glade, CreateGlade(glade.fields));
		}
	}

	private MeshGridShapeGenerator CreateGlade(List<Vector2Int> glade) {
		var fogObj = Instantiate(prefab, transform);
		fogObj.Create(glade);
		fogObj.SetActive(true);
		return fogObj;
	}

	private void OnGladRevealed(GladeState glade) {
		RemoveFog(glade);
		ShowRevealEffect(glade.fields);
	}

	private void RemoveFog(GladeState glade) {
		fog[glade].Destroy();
		fog.Remove(glade);
	}

	private void ShowRevealEffect(List<Vector2Int> fields) {
		Vector2Int middle = GetMiddleFor(fields);
		revealEffect.SetActive(true);
		revealEffect.transform.localPosition = middle.ToWorld();
		revealEffect.transform.localScale = GetScaleFor(fields.Count);

		// Clearing first restarts the single shared effect, which cuts short any reveal still
		// playing.
		revealEffect.Clear();
		revealEffect.Play();
	}

	private Vector3 GetScaleFor(int count) {
		// Searches from the last entry down and takes the first whose minFields is not above
		// count, so sizes must be in ascending order; with minimums 0, 10 and 30, a glade of 15
		// fields picks the second scale.
		for(int i = sizes.Length - 1; i >= 0; i--) {
			if (count >= sizes[i].minFields) {
				return new Vector3(sizes[i].scale, sizes[i].scale, sizes[i].scale);
			}
		}

		Debug.LogError($"Can't find scale for {count} fields");
		return Vector3.one;
	}

	private Vector2Int GetMiddleFor(List<Vector2Int> fields) {
		// The averages are cut toward zero, so fields (0,0), (1,0) and (2,1) centre on (1,0).
		return new Vector2Int(
			(int)fields.Average(f => f.x),
			(int)fields.Average(f => f.y)
			);
	}

	private Dictionary<GladeState, MeshGridShapeGenerator> fog = new Dictionary<GladeState, MeshGridShapeGenerator>();
	
	[System.Serializable]
	public class FogParticleSize {
		public int minFields;
		public float scale;
	}
}
