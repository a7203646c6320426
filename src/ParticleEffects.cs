/*
 * Declares three effect names; appearEffect alone starts with a lowercase letter.
 */
using UnityEngine;


public enum ParticleEffects
{
	appearEffect,
	MouseClickEffect,
	TapEffect
}
