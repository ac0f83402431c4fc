/*
 * Keeps the five best scores and their times in PlayerPrefs under keys "hss_1".."hss_5" and
 * "hst_1".."hst_5", shows them on five labels and inserts new records in rank order.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HighScoreRecord : System.IComparable {
	public int score;
	public int time;

	/// <summary>
	/// Sorts by descending score, so List.Sort puts the best score first. A null slot sorts before
	/// real records.
	/// </summary>
	public int CompareTo(object obj)  { 
		if(obj == null) return 1;

		// Example: a score of 100 compared with 200 gives 100, so the 100 sorts after it.
		return ((HighScoreRecord)obj).score - score;
	}
}

public class HighScoreManager : MonoBehaviour {

	public static HighScoreManager instance						{get; private set;}

	public UILabel[] places;
	public List<HighScoreRecord> records;

	private bool dataRead;

	void Awake() {
		instance = this;
	}

	void OnEnable() {
		// Five slots are created whenever the list is missing or short, before the stored values
		// fill them.
		if(records == null || records.Count < 5) {
			records = new List<HighScoreRecord>(5);
			for(int i=0;i<5;i++) {
				records.Add(null);
			}
		}

		// dataRead limits the PlayerPrefs read to the first enable, so later enables keep the
		// in-memory records.
		for(int i=0;i<5 && !dataRead;i++) {
			// A missing key reads as 0, giving a zero record that UpdateLabels shows as no record.
			int score = PlayerPrefs.GetInt("hss_"+(i+1),0);
			int time  = PlayerPrefs.GetInt("hst_"+(i+1),0);

			HighScoreRecord rec = new HighScoreRecord();
			rec.score = score;
			rec.time = time;
			records[i] = rec;
		}

		dataRead = true;
		records.Sort();
		UpdateLabels();
	}

	public void SaveHighScores() {
		for(int i=1;i<6;i++) {
			PlayerPrefs.SetInt("hss_"+i,records[i-1].score);
			PlayerPrefs.SetInt("hst_"+i,records[i-1].time);
		}
	}

	/// <summary>
	/// Returns the 1-based place, or 6 when the score does not place. With scores 500, 300, 200, 0,
	/// 0, adding 300 passes both 500 and the equal 300 because the test is strict, shifts 200 and 0
	/// down one slot, drops the last, and returns 3.
	/// </summary>
	public int AddScore(int scr, int tm) {
		HighScoreRecord rec = new HighScoreRecord();
		rec.score = scr;
		rec.time = tm;

		for(int i=0;i<5;i++) {
			if(records[i].score < rec.score) {
				for(int j=4;j>i;j--) {
					records[j] = records[j-1];
				}
				records[i] = rec;
				UpdateLabels();
				SaveHighScores();
				return i+1;
			}
		}

		return 6;
	}

	private void UpdateLabels() {
		for(int i=0;i<5;i++) {
			if(records[i].score > 0) {
				places[i].text = " "+GameStats.FormatScore(records[i].score)+"   "+CommonLibrary.FormatTime(records[i].time);
			}
			else {
				places[i].text = "<<no record>>";
			}
		}
	}

	/// <summary>
	/// Zeroes records in place rather than replacing them, then saves.
	/// </summary>
	public void ResetHighScores() {
		for(int i=0;i<5;i++) {
			records[i].score = 0;
			records[i].time = 0;
		}

		UpdateLabels();
		SaveHighScores();
	}
}
