using UnityEngine;

using eScoreGrade = TrainingCommon.TrainingDefine.Grade;

public class GradeEffectManage : MonoBehaviour {

	/// <summary>
	/// Indexed by grade; the last two grades share the Great animation state.
	/// </summary>
	private static readonly string[] s_animTrigger = { "Miss", "Good", "Great", "Great" };

	public Animator eGradeAnim;

	/// <summary>
	/// A slot per grade, Excellent's last, as the scene file holds them (the sizes here are the
	/// code's defaults, which the file's arrays replace).
	/// </summary>
	public GameObject[] eGrade = new GameObject[(int)eScoreGrade.Excellent];
	public Sound.SE[] eGradeSE = new Sound.SE[(int)eScoreGrade.Excellent];


	private eScoreGrade m_grade;

	void Awake () {
		Reset();
	}

	public void StartEffect( eScoreGrade _grade ) {
		m_grade = _grade;

		int gradeIndex = (int)m_grade;

		if( eGrade[gradeIndex] != null ) {
			eGrade[gradeIndex].SetActive( true );
			Sound.Play( eGradeSE[gradeIndex] );
			if( eGradeAnim != null ) {
				eGradeAnim.Play( s_animTrigger[ gradeIndex ] );
			}
		}
	}

	/// <summary>
	/// Excellent is used as the default meaning the last grade started, not as a grade to hide.
	/// </summary>
	public void ResetEffect( eScoreGrade _grade = eScoreGrade.Excellent ) {
		int gradeIndex = 0;
		if( _grade == eScoreGrade.Excellent ) {
			gradeIndex = (int)m_grade;
		} else {
			gradeIndex = (int)_grade;
		}

		if( eGrade[gradeIndex] != null ) {
			eGrade[gradeIndex].SetActive( false );
		}

	}



	void Reset() {
		for( int i = 0; i < eGrade.Length; i++ ) {
			if( eGrade[i] != null ) {
				eGrade[i].SetActive( false );
			}
		}
	}
}
