/*
 * Shows an integer through one digit Animator per position.
 */
using UnityEngine;

public class NumberControl : MonoBehaviour
{
	public Animator[] anim;
    
	public void ShowNumber (int tempNumber)
	{
		bool visible = false;
		// Animatorの配列は 1 桁目から n 桁目まで格納されている。
		for (int i = 0; i < anim.Length; i++) {
			// 10 のべき乗で割る
			int quotient = tempNumber / (int)Mathf.Pow (10, anim.Length - (i + 1));
			// With three animators and 42, the digits set are 0, 4 and 2. Leading zeros stay
			// hidden until a nonzero digit appears, and the last digit is always shown, so zero
			// displays as 0.
			if (!visible && quotient != 0)
				visible = true;
			anim [i].SetInteger ("Number", quotient);
			anim [i].SetBool ("Visible", visible);
			// 上の桁で使用した値を剰余を計算して、引く。
			tempNumber -= quotient * (int)Mathf.Pow (10, anim.Length - (i + 1));
		}
		anim [anim.Length - 1].SetBool ("Visible", true);
	}
}
