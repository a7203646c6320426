/*
 * Component that tags an item with a role (pickup, basket or duplicate) and a letter.
 */
using UnityEngine;

public class MyItemProperty : MonoBehaviour {

	public enum MyItemType
	{
		PickUp,
		Basket,
		Duplicate
	}
	public MyItemType type;

	public enum AlphabetType
	{
		A,B,C,D,E,F,G,H,I,J,K,L,M,N,O,P,Q,R,S,T,U,V,W,X,Y,Z
	}
	public AlphabetType Alphabet;

}
