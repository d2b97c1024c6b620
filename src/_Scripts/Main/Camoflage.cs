using UnityEngine;

// On manager: the metal rust texture laid over the team skins
public class Camoflage : MonoBehaviour
{
	public Texture metalRust;

	public Texture getMetalRust()
	{
		return metalRust;
	}
}
