/*
 * Singleton with an empty constructor and no behaviour of its own.
 */
using UnityEngine;
using Singleton;

public class ConnectionController: Singleton<ConnectionController>
{
	public ConnectionController()
	{
		
	}
}
