/*
 * Picks a name at random, with odds proportional to its weight. The weight total is recomputed
 * after every Clear or AddValue.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WeightedRandom 
{
    public class cElement
    {
        public string name;
        public float value;
    }

	public List<cElement> wagi = new List<cElement>();
	float suma;
	
	public void Clear()
	{
		wagi.Clear();
		
		UpdateData();
	}
	
	public void AddValue(string _name,float _value)
	{
		cElement e = new cElement();
		
		e.name = _name;
		e.value = _value;
		
		wagi.Add(e);
		
		UpdateData();
	}
	
	void UpdateData()
	{
		suma = 0;
		
		for(int i=0;i!=wagi.Count;i++)
		{
			suma += wagi[i].value;
		}
	}
	
	public string GetRandom()
	{
		if (wagi.Count == 0)
			return string.Empty;

		// wybiera losowy element na podstawie wag
		float wynik = Random.Range(0,suma);
		
		// For example, with weights 1 and 3 the total is 4. A draw of 2.5 becomes 1.5 and then
		// -1.5, so the second name is returned.
		for(int i=0;i!=wagi.Count;i++)
		{
			wynik -= wagi[i].value;
			
			if (wynik <= 0)
			{	
				return wagi[i].name;
			}
		}
		
		return string.Empty;
	}

}
