/*
 * Retextures a unit's renderers in place. The team pass swaps the main texture of materials whose
 * names contain "_c" for the texture at a team index. The rust pass swaps materials that match a
 * normal material to the paired damaged texture. Both walk the instanced materials of every child
 * renderer, and the team pass relies on the UnitStatusControl cached in Awake.
 */
using UnityEngine;

public class UnitSkin : MonoBehaviour
{

	//custom panel
	public Material[] normalMaterials;
	public Material[] damagedMaterials;
    public Texture[] damagedTextures;
	/// <summary>
	/// Each teamMaterialN names a material family whose per-team textures sit in teamTexturesN,
	/// indexed by team number.
	/// </summary>
	public Material teamMaterial1;
	public Material teamMaterial2;
	public Material teamMaterial3;
	public Material teamMaterial4;
	public Material teamMaterial5;

    public Texture[] teamTextures1;
	public Texture[] teamTextures2;
	public Texture[] teamTextures3;
	public Texture[] teamTextures4;
	public Texture[] teamTextures5;
	private UnitStatusControl unit;

	private Texture temp;

	Texture rustTexture;
	/// <summary>
	/// Caches the sibling UnitStatusControl and the rust texture from the manager's Camoflage
	/// component; changeTeamColor needs unit set here to pick the renderer types.
	/// </summary>
	void Awake()
	{
		unit = GetComponent<UnitStatusControl>();
		rustTexture = GameTool.getManagerTransform().GetComponent<Camoflage>().getMetalRust();
	}

	void Update()
	{
	}

    public void changeTeamColor(int input)
    {
		changeTeamTexture(input);
	}


	public void changeTextureRust()
	{
		var rotaryWingRends = transform.GetComponentsInChildren<MeshRenderer>();
		Material material;
		for (int i = 0; i < rotaryWingRends.Length; i++)
		{
			for (int j = 0; j < rotaryWingRends[i].materials.Length; j++)
			{
				material = rotaryWingRends[i].materials[j];
				// Takes the first normal material whose name is contained in this material's name
				// and whose index fits damagedTextures; with damagedTextures of length 2, a match
				// at k=2 is skipped and k=3 may still match.
				for (int k = 0; k < normalMaterials.Length; k++)
				{
					if (material.name.Contains(normalMaterials[k].name) && damagedTextures != null && damagedTextures.Length>= (k+1))
					{
						// Unity's materials property yields per-renderer instanced materials, so
						// this changes only this renderer's copy.
						rotaryWingRends[i].materials[j].mainTexture = damagedTextures[k];
						break;
					}
				}
			}
		}
	}


	private void changeTeamTexture(int input)
	{
		// Negative team numbers leave every texture unchanged.
		if (input < 0)
		{
			return;
		}
		if (!unit.isInfantry)
		{
			var rotaryWingRends = GetComponentsInChildren<MeshRenderer>();
			foreach (var rotaryWingRend in rotaryWingRends)
			{
				Material[] mats = rotaryWingRend.materials;
				for (int i = 0; i < mats.Length; i++)
				{
					// Only materials whose name contains "_c" take team textures; a null lookup
					// keeps the current texture.
					if (mats[i].name.Contains("_c"))
					{
						temp = getTeamTexture(mats[i].name, input);

						if (temp)
						{
							mats[i].mainTexture = temp;
						}
					}
				}

			}
		}
		else
		{
			//infantry has skinnedmeshrenderer
			var rotaryWingRends = GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach (var rotaryWingRend in rotaryWingRends)
			{
				var mats = rotaryWingRend.materials;

				for (int i = 0; i < mats.Length; i++)
				{
					if (mats[i].name.Contains("_c"))
					{
						temp = getTeamTexture(mats[i].name, input);

						if (temp)
						{
							mats[i].mainTexture = getTeamTexture(mats[i].name, input);
						}
					}
				}
			}


			// Infantry also get the MeshRenderer pass, so both skinned and plain meshes under the
			// unit are recolored.
			var rotaryWingRends2 = GetComponentsInChildren<MeshRenderer>();
			foreach (var rotaryWingRend in rotaryWingRends2)
			{
				var mats = rotaryWingRend.materials;

				for (int i = 0; i < mats.Length; i++)
				{
					if (mats[i].name.Contains("_c"))
					{
						temp = getTeamTexture(mats[i].name, input);

						if (temp)
						{
							mats[i].mainTexture = temp;
						}
					}
				}
			}
		}

	}

	/// <summary>
	/// Checks slots 1 to 5 in order and returns the first whose material name appears in name and
	/// whose texture array is longer than input. For example, input 2 with teamTextures1 of length
	/// 2 falls through to slot 2. Returns null if no slot fits.
	/// </summary>
	private Texture getTeamTexture(string name, int input)
	{
		if (teamMaterial1 && name.Contains(teamMaterial1.name) && teamTextures1 != null && teamTextures1.Length > input)
		{
			return teamTextures1[input];
		}

		if (teamMaterial2 && name.Contains(teamMaterial2.name) && teamTextures2 != null && teamTextures2.Length > input)
		{
			return teamTextures2[input];
		}

		if (teamMaterial3 && name.Contains(teamMaterial3.name) && teamTextures3 != null && teamTextures3.Length > input)
		{
			return teamTextures3[input];
		}

		if (teamMaterial4 && name.Contains(teamMaterial4.name) && teamTextures4 != null && teamTextures4.Length > input)
		{
			return teamTextures4[input];
		}

		if (teamMaterial5 && name.Contains(teamMaterial5.name) && teamTextures5 != null && teamTextures5.Length > input)
		{
			return teamTextures5[input];
		}

		return null;
	}


}
