/*
 * Resolves string keys to prefab Transforms. Each public field holds one reference, set as a
 * serialized field on the component, and getUnitPrefab maps a fixed key to exactly one of those
 * fields through a single switch. The keys come in three shapes: short unit codes,
 * faction-prefixed building names whose "_preview" and "_frame" suffixes pick a variant of the
 * same building, and slash-separated paths. Nothing is cached or built at runtime, so a lookup
 * returns whatever the field holds at the moment of the call, which is null if the field was never
 * assigned.
 */
using UnityEngine;

/// <summary>
/// The class has no logic beyond the lookup; adding a prefab takes both a new field and a matching
/// case in getUnitPrefab, or the reference can never be reached through a key.
/// </summary>
public class UnitPrefabManager : MonoBehaviour
{
	/// <summary>
	/// Each unit field is returned only for the key that spells its own name, for example
	/// "ac3gav03" returns ac3gav03.
	/// </summary>
	public Transform ac3gav01;
	public Transform ac3gav02;
	public Transform ac3gav03;
	public Transform ac3gav04;
	public Transform ac3gav05;
	public Transform ac3gav06;
	public Transform ac3gav07;
	public Transform ac3gav08;
	public Transform ac3gav09;
	public Transform ac3gav10;
	/// <summary>
	/// These "i" fields sit within the same group as the numbered "v" fields just above and are
	/// keyed the same way, by their exact field name.
	/// </summary>
	public Transform ac3gai01;
	public Transform ac3gai02;
	public Transform ac3gai03;
	public Transform ac3sav01;
	public Transform ac3sav02;
	public Transform ac3sav03;
	public Transform ac3sav04;
	public Transform ac3sav05;
	public Transform ac3sav06;
	public Transform ac3sav07;
	public Transform ac3sav08;
	public Transform ac3sav09;
	public Transform ac3sav10;
	public Transform ac3sai01;
	public Transform ac3sai02;
	public Transform ac3sai03;
	public Transform ac3mev01;
	public Transform ac3mev02;
	public Transform ac3mev03;
	public Transform ac3mev04;
	public Transform ac3mev05;
	public Transform ac3mev06;
	public Transform ac3mev07;
	public Transform ac3mev08;
	public Transform ac3mev09;
	public Transform ac3mev10;
	public Transform ac3nlv01;
	public Transform ac3nlv02;
	public Transform ac3nlv03;
	public Transform ac3nlv04;
	public Transform ac3nlv05;
	public Transform ac3nlv06;
	public Transform ac3nlv07;
	public Transform ac3nlv08;
	public Transform ac3nlv09;
	public Transform ac3nlv10;
	public Transform ac3nli01;
	public Transform ac3nli02;
	public Transform ac3nli03;
	/// <summary>
	/// Buildings come in triples of base, Preview and Frame, and each triple shares one number; the
	/// keys for them are named after the building, not after the number.
	/// </summary>
	public Transform building201;
	public Transform building201Preview;
	public Transform building201Frame;
	public Transform building202;
	public Transform building202Preview;
	public Transform building202Frame;
	public Transform building203;
	public Transform building203Preview;
	public Transform building203Frame;
	public Transform building204;
	public Transform building204Preview;
	public Transform building204Frame;
	public Transform building205;
	public Transform building205Preview;
	public Transform building205Frame;
	public Transform building206;
	public Transform building206Preview;
	public Transform building206Frame;
	public Transform building207;
	public Transform building207Preview;
	public Transform building207Frame;
	public Transform building208;
	public Transform building208Preview;
	public Transform building208Frame;
	public Transform building209;
	public Transform building209Preview;
	public Transform building209Frame;
	public Transform building211;
	public Transform building211Preview;
	public Transform building211Frame;
	public Transform building212;
	public Transform building212Preview;
	public Transform building212Frame;
	public Transform building213;
	public Transform building213Preview;
	public Transform building213Frame;
	public Transform building214;
	public Transform building214Preview;
	public Transform building214Frame;
	public Transform building215;
	public Transform building215Preview;
	public Transform building215Frame;
	public Transform building216;
	public Transform building216Preview;
	public Transform building216Frame;
	public Transform building217;
	public Transform building217Preview;
	public Transform building217Frame;
	public Transform building218;
	public Transform building218Preview;
	public Transform building218Frame;
	public Transform building219;
	public Transform building219Preview;
	public Transform building219Frame;
	public Transform building221;
	public Transform building221Preview;
	public Transform building221Frame;
	public Transform building222;
	public Transform building222Preview;
	public Transform building222Frame;
	public Transform building223;
	public Transform building223Preview;
	public Transform building223Frame;
	public Transform building224;
	public Transform building224Preview;
	public Transform building224Frame;
	public Transform building225;
	public Transform building225Preview;
	public Transform building225Frame;
	public Transform building226;
	public Transform building226Preview;
	public Transform building226Frame;
	public Transform building227;
	public Transform building227Preview;
	public Transform building227Frame;
	public Transform building228;
	public Transform building228Preview;
	public Transform building228Frame;
	public Transform building229;
	public Transform building229Preview;
	public Transform building229Frame;
	/// <summary>
	/// building303 is declared after the 22x series although its keys belong with the first group
	/// of faction buildings.
	/// </summary>
	public Transform building303;
	public Transform building303Preview;
	public Transform building303Frame;
	/// <summary>
	/// building300 has no Preview or Frame field, and building301 and building302 have a Preview
	/// but no Frame, so only the keys listed in the switch reach them.
	/// </summary>
	public Transform building300;
	public Transform building301;
	public Transform building302;
	public Transform building301Preview;
	public Transform building302Preview;
	/// <summary>
	/// The three construction sizes are reached only through their full path keys.
	/// </summary>
	public Transform constructionSmall;
	public Transform constructionMedium;
	public Transform constructionLarge;
	/// <summary>
	/// Each bomber field is bound to one path key; the number in the field name matches the number
	/// in the path folder.
	/// </summary>
	public Transform bomber01;
	public Transform bomber02;
	public Transform bomber03;
	public Transform bomber04;
	public Transform bomber05;
	public Transform bomber06;
	public Transform bomber07;
	public Transform bomber08;
	public Transform bomber09;
	public Transform ga_transporter;
	public Transform sa_transporter;
	public Transform sa_transporter2;
	public Transform ga_landingship;
	public Transform sa_landingship;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// Returns the prefab reference for a key by exact, case-sensitive string comparison, with no
	/// trimming or normalisation, so "SA_Barracks" or "sa_barracks " both fall through to null. A
	/// null key also goes to the default branch, because no case is written for null. The result is
	/// the field's own reference, so anything done to it affects the stored prefab reference
	/// itself. Callers must handle a null result, both for unknown keys and for known keys whose
	/// field was left unassigned.
	/// </summary>
	public Transform getUnitPrefab(string input)
	{
		// C# compiles a string switch of this size into a hashed lookup, so adding cases does not
		// make lookups scan every key in order.
		switch (input) {
		//Alien City
			//Granite
		case "ac3gav01":
			// Unit codes map one-to-one onto fields of the same name.
			return ac3gav01;
		case "ac3gav02":
			return ac3gav02;
		case "ac3gav03":
			return ac3gav03;
		case "ac3gav04":
			return ac3gav04;
		case "ac3gav05":
			return ac3gav05;
		case "ac3gav06":
			return ac3gav06;
		case "ac3gav07":
			return ac3gav07;
		case "ac3gav08":
			return ac3gav08;
		case "ac3gav09":
			return ac3gav09;
		case "ac3gav10":
			return ac3gav10;
		case "ac3gai01":
			return ac3gai01;
		case "ac3gai02":
			return ac3gai02;
		case "ac3gai03":
			return ac3gai03;
			//Sand
		case "ac3sav01":
			return ac3sav01;
		case "ac3sav02":
			return ac3sav02;
		case "ac3sav03":
			return ac3sav03;
		case "ac3sav04":
			return ac3sav04;
		case "ac3sav05":
			return ac3sav05;
		case "ac3sav06":
			return ac3sav06;
		case "ac3sav07":
			return ac3sav07;
		case "ac3sav08":
			return ac3sav08;
		case "ac3sav09":
			return ac3sav09;
		case "ac3sav10":
			return ac3sav10;
		case "ac3sai01":
			return ac3sai01;
		case "ac3sai02":
			return ac3sai02;
		case "ac3sai03":
			return ac3sai03;
			//Metal
		case "ac3mev01":
			return ac3mev01;
		case "ac3mev02":
			return ac3mev02;
		case "ac3mev03":
			return ac3mev03;
		case "ac3mev04":
			return ac3mev04;
		case "ac3mev05":
			return ac3mev05;
		case "ac3mev06":
			return ac3mev06;
		case "ac3mev07":
			return ac3mev07;
		case "ac3mev08":
			return ac3mev08;
		case "ac3mev09":
			return ac3mev09;
		case "ac3mev10":
			return ac3mev10;
		
		//Nature Legacy
		case "ac3nlv01":
			return ac3nlv01;
		case "ac3nlv02":
			return ac3nlv02;
		case "ac3nlv03":
			return ac3nlv03;
		case "ac3nlv04":
			return ac3nlv04;
		case "ac3nlv05":
			return ac3nlv05;
		case "ac3nlv06":
			return ac3nlv06;
		case "ac3nlv07":
			return ac3nlv07;
		case "ac3nlv08":
			return ac3nlv08;
		case "ac3nlv09":
			return ac3nlv09;
		case "ac3nlv10":
			return ac3nlv10;
		case "ac3nli01":
			return ac3nli01;
		case "ac3nli02":
			return ac3nli02;
		case "ac3nli03":
			return ac3nli03;

		//Starting City
		case "sa_resourcecenter":
			// For each building, the bare name returns the base prefab, "_preview" the Preview
			// field and "_frame" the Frame field, for example "sa_barracks_frame" returns
			// building203Frame.
			return building201;
		case "sa_resourcecenter_preview":
			return building201Preview;
		case "sa_resourcecenter_frame":
			return building201Frame;
		case "sa_commandcenter":
			return building202;
		case "sa_commandcenter_preview":
			return building202Preview;
		case "sa_commandcenter_frame":
			return building202Frame;
		case "sa_barracks":
			return building203;
		case "sa_barracks_preview":
			return building203Preview;
		case "sa_barracks_frame":
			return building203Frame;
		case "sa_factory":
			return building204;
		case "sa_factory_preview":
			return building204Preview;
		case "sa_factory_frame":
			return building204Frame;
		case "sa_radarcenter":
			return building205;
		case "sa_radarcenter_preview":
			return building205Preview;
		case "sa_radarcenter_frame":
			return building205Frame;
		case "sa_powerplant":
			return building206;
		case "sa_powerplant_preview":
			return building206Preview;
		case "sa_powerplant_frame":
			return building206Frame;
		case "sa_firebase":
			return building207;
		case "sa_firebase_preview":
			return building207Preview;
		case "sa_firebase_frame":
			return building207Frame;
		case "sa_airfield":
			return building208;
		case "sa_airfield_preview":
			return building208Preview;
		case "sa_airfield_frame":
			return building208Frame;
		case "sa_artilleryfield":
			return building209;
		case "sa_artilleryfield_preview":
			return building209Preview;
		case "sa_artilleryfield_frame":
			return building209Frame;
		case "sa_firebase_flag":
			// The flag keys extend the firebase name, so "sa_firebase" and "sa_firebase_flag" are
			// separate keys that lead to different fields.
			return building303;
		case "sa_firebase_flag_preview":
			return building303Preview;
		case "sa_firebase_flag_frame":
			return building303Frame;

		//Natural Legacy
		case "nl_resourcecenter":
			// Buildings with this prefix use the 21x fields in the same base, preview and frame
			// pattern.
			return building211;
		case "nl_resourcecenter_preview":
			return building211Preview;
		case "nl_resourcecenter_frame":
			return building211Frame;
		case "nl_commandcenter":
			return building212;
		case "nl_commandcenter_preview":
			return building212Preview;
		case "nl_commandcenter_frame":
			return building212Frame;
		case "nl_camp":
			return building213;
		case "nl_camp_preview":
			return building213Preview;
		case "nl_camp_frame":
			return building213Frame;
		case "nl_helipad":
			return building214;
		case "nl_helipad_preview":
			return building214Preview;
		case "nl_helipad_frame":
			return building214Frame;
		case "nl_radarcenter":
			return building215;
		case "nl_radarcenter_preview":
			return building215Preview;
		case "nl_radarcenter_frame":
			return building215Frame;
		case "nl_airfield":
			return building216;
		case "nl_airfield_preview":
			return building216Preview;
		case "nl_airfield_frame":
			return building216Frame;
		case "nl_factory":
			return building217;
		case "nl_factory_preview":
			return building217Preview;
		case "nl_factory_frame":
			return building217Frame;
		case "nl_missilebase":
			return building218;
		case "nl_missilebase_preview":
			return building218Preview;
		case "nl_missilebase_frame":
			return building218Frame;
		
		//Galaxy Artilect
		case "ga_resourcecenter":
			// Buildings with this prefix use the 22x fields, running from building221 to
			// building229.
			return building221;
		case "ga_resourcecenter_preview":
			return building221Preview;
		case "ga_resourcecenter_frame":
			return building221Frame;
		case "ga_commandcenter":
			return building222;
		case "ga_commandcenter_preview":
			return building222Preview;
		case "ga_commandcenter_frame":
			return building222Frame;
		case "ga_barracks":
			return building223;
		case "ga_barracks_preview":
			return building223Preview;
		case "ga_barracks_frame":
			return building223Frame;
		case "ga_factory":
			return building224;
		case "ga_factory_preview":
			return building224Preview;
		case "ga_factory_frame":
			return building224Frame;
		case "ga_radarcenter":
			return building225;
		case "ga_radarcenter_preview":
			return building225Preview;
		case "ga_radarcenter_frame":
			return building225Frame;
		case "ga_airfield":
			return building226;
		case "ga_airfield_preview":
			return building226Preview;
		case "ga_airfield_frame":
			return building226Frame;
		case "ga_spacecenter":
			return building227;
		case "ga_spacecenter_preview":
			return building227Preview;
		case "ga_spacecenter_frame":
			return building227Frame;
		case "ga_missilebase":
			return building228;
		case "ga_missilebase_preview":
			return building228Preview;
		case "ga_missilebase_frame":
			return building228Frame;
		case "ga_cannonbase":
			return building229;
		case "ga_cannonbase_preview":
			return building229Preview;
		case "ga_cannonbase_frame":
			return building229Frame;

		//Landing ship
		case "Prefab/Units/SA_LandingShip/SA_LandingShip":
			// Only this path key returns sa_landingship; the matching is on the whole path string,
			// not on the last segment.
			return sa_landingship;
		
		//Airforce
			//Drone
		case "Prefab/Units/Bomber1/Drone":
			// Path keys must match the whole string, so the folder part matters as much as the
			// final name.
			return bomber01;
			//F35
		case "Prefab/Units/Bomber2/F35":
			return bomber02;
			//AC130
		case "Prefab/Units/Bomber3/AC130":
			return bomber03;
			//B2
		case "Prefab/Units/Bomber4/B2":
			return bomber04;
			//Su27
		case "Prefab/Units/Bomber5/Su27":
			// The same final name appears under Bomber5 and Bomber8, and the two full paths return
			// different fields, bomber05 and bomber08.
			return bomber05;
			//MissileLauncher
		case "Prefab/Units/Bomber6/MissileLauncher":
			return bomber06;
			//Su25
		case "Prefab/Units/Bomber7/Su25":
			return bomber07;
			//Su27
		case "Prefab/Units/Bomber8/Su27":
			return bomber08;
			//F35-B
		case "Prefab/Units/Bomber9/F35-B":
			return bomber09;
		
		//NeutralBuilding1
		case "Prefab/Buildings/GarrisonBuilding/GarrisonBuilding":
			// This path returns building300, which has no preview or frame variant.
			return building300;

		// FireBase1 and GuardTower live in the same folder and are told apart only by the last
		// path segment.
		case "Prefab/Buildings/FireBase1/FireBase1":
			return building301;
		case "Prefab/Buildings/FireBase1/GuardTower":
			return building302;
		
		// The preview paths add "Preview" to the last segment, unlike the faction buildings that
		// use a "_preview" suffix, so the two naming schemes cannot be mixed.
		case "Prefab/Buildings/FireBase1/FireBase1Preview":
			return building301Preview;
		case "Prefab/Buildings/FireBase1/GuardTowerPreview":
			return building302Preview;

		//Constructions
		case "Prefab/Buildings/Construction/ConstructionSmall/ConstructionSmall":
			// The construction paths repeat the size name as both folder and file, and the whole
			// string must match.
			return constructionSmall;
		case "Prefab/Buildings/Construction/ConstructionMedium/ConstructionMedium":
			return constructionMedium;
		case "Prefab/Buildings/Construction/ConstructionLarge/ConstructionLarge":
			return constructionLarge;
		
		// Any key not listed above, including an empty string or null, ends here and yields null
		// instead of throwing.
		default:
			return null;

		}
	}
}
