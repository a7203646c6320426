/*
 * Spawns short-lived particle prefabs: GenerateParticleEffect clones the prefab that
 * getEffectReference picks, places it at the given position and destroys the clone after Lifetime
 * seconds.
 */
using GreenerGames;
using UnityEngine;

public class ParticleEffectsManager : Manager<ParticleEffectsManager>
{
public GameObject AppearEffect;
public GameObject TapEffect;



void Awake()
{
if (Instance != null && Instance != this) {
DestroyImmediate(this);
} else {
DontDestroyOnLoad(this);
}
}

public void GenerateParticleEffect(ParticleEffects effectName, Vector3 Position, float Lifetime)
{
 GameObject effect = Instantiate(getEffectReference(effectName),Position,Quaternion.identity);
Destroy(effect,Lifetime);
}

public GameObject getEffectReference(ParticleEffects name)
{
switch (name)
{
case ParticleEffects.appearEffect:  return AppearEffect;    case ParticleEffects.TapEffect: return TapEffect;
}

// Any name not matched above falls back to AppearEffect.
return AppearEffect;
}
}
