/*
 * Declares tutorial tween and animation kinds, with implicit values counting up from zero.
 */
using UnityEngine;

public enum TutoTweenType {
		arrow, //0
		arrow_click,
		hand_click,
		cursor_click,
		mouse_click_right,
		mouse_click_left,
		hand_click_and_hold,
		number_zero,
		number_one,
		number_two,
		bounce,
		thief_walking,
		thief_caught,
		thief_shake_right,
		thief_shake_left,
		tweenArrowThief,
	}
	
public enum TutorialAnimationType  {
	none = -1,
	arrow_up_left =0,
	arrow_up_right,
	arrow_down,
	arrow_down_right,
	arrow_on_top_up_left,
	arrow_on_top_up_right,
	arrow_on_top_right,
	arrow_on_top_right_blue,
	arrow_on_top_blue,
	arrow_on_top_down,
	arrow_on_top_down_right,
	click_interaction, 
	click_and_hold,  
	arrow_down_click, 
	firstSet, //14
	secondSet, //15
	destroy, //16
	thief, //17
	joy,  //18
	gold, //19
	thief_freeze, //20
	thief_shake, //21
	
	/// <summary>
	/// These bounds reuse existing values, so 0 to 10 spans arrow_up_left through
	/// arrow_on_top_down_right and leaves out arrow_down_click (13).
	/// </summary>
	arrow_min = 0,
	arrow_max = 10,
	/// <summary>
	/// 14 to 19 spans firstSet through gold, so thief_freeze (20) and thief_shake (21) lie outside
	/// this range.
	/// </summary>
	bounce_anim_min = 14,
	bounce_anim_max = 19,
}
