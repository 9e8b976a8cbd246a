/*
 * Attack state: plays the attack animation and returns to standing once its recorded length has
 * passed. A coroutine on the enemy stops its motion, waits 0.22s of unfrozen time, then lunges
 * toward the side the player was on at entry with an impulse of 40.
 */
using System.Collections;
using UnityEngine;

public class EnemyState_XiaoGuaGua_攻击 : EnemyStateBase_XiaoGuaGua
{
	private Coroutine _Cor_动作中向前力;

	private bool is朝向右边;

	public override void OnEnter()
	{
		is朝向右边 = _Mono._Tsf_玩家.position.x > _Mono.transform.position.x;
		// Stops any earlier lunge so that entering the state again doesn't apply two impulses.
		if (_Cor_动作中向前力 != null)
		{
			_Mono.StopCoroutine(_Cor_动作中向前力);
		}
		_Cor_动作中向前力 = _Mono.StartCoroutine(Cor_动作中向前力());
		_Mono._Ani.Play("攻击");
		_Timer = _Mono._Dict_Anis_name_time["攻击"];
	}

	/// <summary>
	/// Stopping the coroutine here cancels a lunge that is still waiting if the state changes
	/// before 0.22s.
	/// </summary>
	public override void OnExit()
	{
		if (_Cor_动作中向前力 != null)
		{
			_Mono.StopCoroutine(_Cor_动作中向前力);
			_Cor_动作中向前力 = null;
		}
	}

	private IEnumerator Cor_动作中向前力()
	{
		_Mono._Rb2D.velocity = Vector2.zero;
		float time = 0f;
		while (time < 0.22f)
		{
			// Time counts only while the enemy is not immobilised, so a frozen enemy delays its
			// lunge.
			if (!_Mono._Is被定)
			{
				time += Time.deltaTime;
			}
			yield return null;
		}
		_Mono._Rb2D.AddForce(new Vector2((is朝向右边 ? 1 : -1) * 40, 0f), ForceMode2D.Impulse);
		_Mono.transform.localScale = new Vector3(is朝向右边 ? 1 : -1, 1f, 1f);
	}

	public override void OnUpdate()
	{
		_Timer -= Time.deltaTime;
		if (_Timer <= 0f)
		{
			_Mono.ChangeState(StateType_Enemy_XiaoGuai.站立);
		}
	}
}
