/*
 * Hit reaction: the enemy is pushed horizontally away from the hit point at _BeAttack_击退力度, turned
 * to face the hit, and sent back to standing after 0.3s.
 */
using UnityEngine;

public class EnemyState_XiaoGuaGua_受击 : EnemyStateBase_XiaoGuaGua
{
	public override void OnEnter()
	{
		_Mono._Ani.Play("受击");
		_Mono._Rb2D.velocity = new Vector2(_Mono.transform.position.x - _Mono._BeAttack_Pos.x, 0f).normalized * _Mono._BeAttack_击退力度;
		// The x scale is 1 when the hit point lies to the right, so the enemy faces its attacker.
		_Mono.transform.localScale = new Vector3((_Mono._BeAttack_Pos.x > _Mono.transform.position.x) ? 1 : -1, 1f, 1f);
		_Timer = 0.3f;
	}

	public override void OnExit()
	{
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
