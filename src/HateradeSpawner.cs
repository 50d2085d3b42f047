using UnityEngine;

public class HateradeSpawner : WaveSyncroPrefabSpawner {
    public MasterAudio.SoundType spawnSound;
	
	protected override Transform GetRandomSpawnable(WaveSpecifics wave) {
		return wave.specificPrefab;
	}
	
	protected override bool CanSpawnOne() {
		return PurchaseStorage.HateradeLevel == 0; // we never want more than 1 hateradeSpawner out at a time.
	}
	
	protected override void AfterSpawn(Transform spawnedTrans) {
		MasterAudio.PlaySound(this.spawnSound);	
	}
}
