/*
 * Builds weighted per-class tables of person prefabs and answers whether a tag belongs to a
 * person. Awake expands each inspector array into a list where every prefab appears as many times
 * as its weight, so a uniform random pick favours heavier weights. It also refills the static list
 * of person tags used by IsPersonTag, so IsPersonTag returns false for every tag until an instance
 * has run Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class PeopleByClass : MonoBehaviour {
	public SpawnChoiceWithWeight[] suitPeople;
	public SpawnChoiceWithWeight[] civPeople;
	public SpawnChoiceWithWeight[] policePeople;
	public SpawnChoiceWithWeight[] militaryPeople;
	public SpawnChoiceWithWeight[] owsPeople;

	Dictionary<DTUtility.PersonClass, Transform[]> peopleByClassMap;

    private static List<string> allPersonTags = new List<string>();



    void Awake() {
        peopleByClassMap = new Dictionary<DTUtility.PersonClass, Transform[]>();
        AddPeopleOfType(DTUtility.PersonClass.Civilian, civPeople);
        AddPeopleOfType(DTUtility.PersonClass.Suit, suitPeople);
        AddPeopleOfType(DTUtility.PersonClass.Police, policePeople);
        AddPeopleOfType(DTUtility.PersonClass.Military, militaryPeople);
        AddPeopleOfType(DTUtility.PersonClass.OWS, owsPeople);
        allPersonTags.Clear();
        allPersonTags.Add(DTUtility.TagType.civperson.ToString());
        allPersonTags.Add(DTUtility.TagType.policeperson.ToString());
        allPersonTags.Add(DTUtility.TagType.armyperson.ToString());
        allPersonTags.Add(DTUtility.TagType.suitperson.ToString());
        allPersonTags.Add(DTUtility.TagType.owsperson.ToString());
    }

	void AddPeopleOfType(DTUtility.PersonClass pClass, SpawnChoiceWithWeight[] people) {
		int peopleIndex = 0;

		List<Transform> transList = new List<Transform>();

		foreach (SpawnChoiceWithWeight person in people) {
            // Inactive entries and weights below 1 are skipped; a prefab of weight 3 is added
            // three times.
            if (person.Inactive)
            {
                continue;
            }

            if (person.weight < 1) {
				Debug.Log("weight is less than 1 for prefab: " + person.prefabToSpawn.name); 
				continue;	
			}

			for (int i = 0; i < person.weight; i++) {
				transList.Add(person.prefabToSpawn);
			}

			peopleIndex++;
        }

        peopleByClassMap.Add(pClass, transList.ToArray());
	}
	
	public Transform GetRandomPersonOfClass(DTUtility.PersonClass pClass) {
		// Only the five classes added in Awake have entries.
		Transform[] ts = peopleByClassMap[pClass];

		// Truncating a float in 0 to Length - 0.01 gives every index equally: 4 entries give 0 to
		// 3.99, that is 0 to 3.
		return ts[(int) UnityEngine.Random.Range(0, ts.Length - .01f)].transform;
	}

    public static bool IsPersonTag(DTUtility.TagType tag)
    {
        // Enum tags are compared by their names.
        return IsPersonTag(tag.ToString());
    }

    public static bool IsPersonTag(string tag)
    {
        return allPersonTags.Contains(tag);
    }
}
