/*
 * Declares a boss death event, with a default method that lets callers subscribe through the
 * interface.
 */
using System;

public interface IBoss
{
	event Action _Boss死亡;

	void F_监听Boss死亡(Action action)
	{
		_Boss死亡 += action;
	}
}
