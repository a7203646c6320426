using UnityEngine;

/// <summary>
/// Math, Language and Awareness are 1 to 3 here but 2 to 4 in CalroriaAnimEnums.
/// </summary>
public enum CalroriaSubjects {
	None,
	Math ,
	Language , 
	Awareness
}
