/*
 * Lists named values in a fixed order, ending with none; member order sets each integer value, so
 * inserting or reordering members changes any numbers already stored or serialized for them.
 */
using UnityEngine;


public enum AssetBundleName
{
	junglesafari,
	dino,
	digits,
	cricket,
	gentlegiants,
	majesticbeasts,
	savanahgrazers,
	mightydinosaurs,
	dinobites,
	jurassicwonders,
	underwater,
	aquaticamigos,
	deepseawonders,
	marinemarvels,
	wondersoftheworld,
	iconicmonuments,
	modernwonders,
	ancientwonders,
	legendarylandmarks,
	heritagestructures,
	calroria_2_3,
	calroria_3_4,
	calroria_4_5,
	calroria_5_6,
	junglesafari_Bordered,
	dino_Bordered,
	digits_Bordered,
	underwater_Bordered,
	transport,
	bellalin,
	birds,
	colorfulclownfish,
	grandelephant,
	majesticgiraffe,
	roaringlion,
	scarydino,
	spikydino,
	oceansurferturtle,
	spectaculartajmahal,
	talldinodiplodocus,
	flashcards,
	none
}
