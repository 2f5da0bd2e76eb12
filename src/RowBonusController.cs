/*
 * Marks the day slots before prizeDay completed (2), prizeDay itself current (1) and later slots
 * locked (0); DayBlink triggers one slot.
 */
using UnityEngine;

public class RowBonusController : MonoBehaviour
{
	public GameComponentBase[] days;

	public void Refresh(int prizeDay)
	{
		for(int i = 0; i < days.Length; i++)
		{
			if(i < prizeDay)
				days[i].Show(2); // COMPLETED
			else if(i == prizeDay)
				days[i].Show(1); // CURRENT
			else
				days[i].Show(0); // LOCK
		}
	}

	public void DayBlink(int prizeDay)
	{
		days[prizeDay].Do(null);
	}
}
