/*
 * Disables its own component in Awake, so it gets no updates.
 */
using UnityEngine;

public class InfantryClient : MonoBehaviour
{
	void Awake()
	{
		this.enabled = false;
	}
}
