/*
 * Dresses the boat for the current boat index from getUsedFishBoat, running 1 to 15 per the
 * tables: body, flag, floor, engine, sails and oars. refreshShip calls the three part refreshers,
 * then sets the body, the flag tint and the floor. Each refresher reads the index itself, hides
 * every optional object, then enables the ones for that boat.
 */
using UnityEngine;

public class jShip : MonoBehaviour
{
	/// <summary>
	/// Flag tint per boat, entry i-1 for boat i, so there must be one entry per boat index.
	/// </summary>
	Color[] color_Flag = new Color[]
	{
		new Color(230.0f/255, 212.0f/255, 175.0f/255),
		new Color(230.0f/255, 212.0f/255, 175.0f/255),
		new Color(230.0f/255, 212.0f/255, 175.0f/255),
		new Color(232.5f/255, 96.0f/255, 2.0f/255),
		new Color(116.0f/255, 131.0f/255, 239.0f/255),
		new Color(187.0f/255, 246.0f/255, 42.0f/255),
		new Color(226.0f/255, 81.0f/255, 0),
		new Color(239.0f/255, 198.0f/255, 0),
		new Color(204.0f/255, 97.0f/255, 0),
		new Color(80.0f/255, 80.0f/255, 80.0f/255),
		new Color(52.0f/255, 91.0f/255, 190.0f/255),
		new Color(27.0f/255, 49.0f/255, 142.0f/255),
		new Color(196.0f/255, 253.0f/255, 0),
		new Color(220.0f/255, 0, 253.0f/255),
		new Color(10.0f/255, 170.0f/255, 253.0f/255)
	};

	/// <summary>
	/// Local position of the engine sprite per boat, entry i-1 for boat i.
	/// </summary>
	Vector3[] position_Engine = new Vector3[]
	{
		new Vector3(-231.0f,-2.0f),
		new Vector3(-231.0f,-2.0f),
		new Vector3(-231.0f,-2.0f),
		new Vector3(-231.0f,-2.0f),
		new Vector3(-259.0f,-2.0f),
		new Vector3(-248.0f,-4.0f),
		new Vector3(-270.0f,2.0f),
		new Vector3(-266.0f,8.0f),
		new Vector3(-276.0f,25.0f),
		new Vector3(-287.0f,10.0f),
		new Vector3(-294.0f,14.0f),
		new Vector3(-299.0f,-12.0f),
		new Vector3(-264.0f,-14.0f),
		new Vector3(-322.0f,11.0f),
		new Vector3(-266.0f,8.0f)
	};
	
	public UISprite sprite_Body;
	public UISprite sprite_Engine;
	public UISprite sprite_Oar;
	public UISprite sprite_Oar_Bg;
	public UISprite sprite_Pillar;
	public UISprite sprite_Flag;
	public UISprite sprite_Floor;

	public GameObject[] object_Engine;
	public GameObject[] object_Sail;
	public GameObject[] object_Oar;

	
	public void refreshShip()
	{
		//엔진 및 돛, 노
		refreshEngine();
		refreshSail();
		refreshOar();

		//배의 몸체 교체
		int finalBoatIndex = jUserData.inst.getUsedFishBoat();
		
		// Body and flag art change every four boats: (index-1)/4+1 gives 1 for boats 1-4, 2 for
		// 5-8, 3 for 9-12 and 4 for 13-15, capped at 4. For example, boat 6 uses boat_body2 and
		// flag2.
		sprite_Body.spriteName = "boat_body" + Mathf.Min((finalBoatIndex - 1) / 4 + 1, 4);
		sprite_Body.MakePixelPerfect();

		//배의 색 교체
		sprite_Flag.spriteName = "flag" + Mathf.Min((finalBoatIndex - 1) / 4 + 1, 4);
		sprite_Flag.MakePixelPerfect();
		sprite_Flag.color = color_Flag[finalBoatIndex - 1];

		// Floor art is basic1 for boats 1-4 and basic2 for 5-12, then s1, s2 and s3 for 13, 14,
		// and 15 or higher.
		if (finalBoatIndex < 5)
		{
			sprite_Floor.spriteName = "2nd_floor_basic1";
		}
		else if (finalBoatIndex < 13)
		{
			sprite_Floor.spriteName = "2nd_floor_basic2";
		}
		else if (finalBoatIndex < 14)
		{
			sprite_Floor.spriteName = "2nd_floor_s1";
		}
		else if (finalBoatIndex < 15)
		{
			sprite_Floor.spriteName = "2nd_floor_s2";
		}
		else
		{
			sprite_Floor.spriteName = "2nd_floor_s3";
		}
		
		sprite_Floor.MakePixelPerfect();
	}

	void refreshEngine()
	{
		int finalBoatIndex = jUserData.inst.getUsedFishBoat();

		sprite_Engine.spriteName = "engine" + finalBoatIndex;
		sprite_Engine.MakePixelPerfect();

		// Each boat has its own engine sprite name and offset.
		sprite_Engine.transform.localPosition = position_Engine[finalBoatIndex - 1];


		// Hiding everything first clears parts left by the previously used boat before the new
		// ones are enabled.
		for (int i = 0; i < object_Engine.Length; i++)
		{
			object_Engine[i].SetActive(false);
		}

		// Extra engine objects: slot 0 for boats 10 and 11, and slots 1 to 3 for boats 13 to 15;
		// other boats have none.
		if (finalBoatIndex == 10)
		{
			object_Engine[0].SetActive(true);
		}
		else if (finalBoatIndex == 11)
		{
			object_Engine[0].SetActive(true);
		}
		else if (finalBoatIndex == 13)
		{
			object_Engine[1].SetActive(true);
		}
		else if (finalBoatIndex == 14)
		{
			object_Engine[2].SetActive(true);
		}
		else if (finalBoatIndex == 15)
		{
			object_Engine[3].SetActive(true);
		}
	}

	void refreshSail()
	{
		int finalBoatIndex = jUserData.inst.getUsedFishBoat();

		for (int i = 0; i < object_Sail.Length; i++)
		{
			object_Sail[i].SetActive(false);
		}

		// Boats 1 to 5 combine sails 0 to 4, e.g. boat 4 shows sails 1, 2 and 3; boats 6 to 15
		// show only the sail at index minus 1.
		switch (finalBoatIndex)
		{
		case 1:
			object_Sail[0].SetActive(true);
			break;
		case 2:
			object_Sail[0].SetActive(true);
			object_Sail[1].SetActive(true);
			break;
		case 3:
			object_Sail[0].SetActive(true);
			object_Sail[1].SetActive(true);
			object_Sail[2].SetActive(true);
			break;
		case 4:
			object_Sail[1].SetActive(true);
			object_Sail[2].SetActive(true);
			object_Sail[3].SetActive(true);
			break;
		case 5:
			object_Sail[3].SetActive(true);
			object_Sail[4].SetActive(true);
			break;
		case 6:
			object_Sail[5].SetActive(true);
			break;
		case 7:
			object_Sail[6].SetActive(true);
			break;
		case 8:
			object_Sail[7].SetActive(true);
			break;
		case 9:
			object_Sail[8].SetActive(true);
			break;
		case 10:
			object_Sail[9].SetActive(true);
			break;
		case 11:
			object_Sail[10].SetActive(true);
			break;
		case 12:
			object_Sail[11].SetActive(true);
			break;
		case 13:
			object_Sail[12].SetActive(true);
			break;
		case 14:
			object_Sail[13].SetActive(true);
			break;
		case 15:
			object_Sail[14].SetActive(true);
			break;
		}
	}

	void refreshOar()
	{
		int finalBoatIndex = jUserData.inst.getUsedFishBoat();

		for (int i = 0; i < object_Oar.Length; i++)
		{
			object_Oar[i].SetActive(false);
		}

        // Boats below 13 share oar object 0 with a per-boat oar sprite; boats 13, 14, and 15 or
        // higher use oar objects 1, 2 and 3.
        if (finalBoatIndex < 13)
		{
            object_Oar[0].SetActive(true);
            sprite_Oar.spriteName = "oar" + finalBoatIndex;
            sprite_Oar.MakePixelPerfect();


            // Oar holder height and background width change with the boat. The height is 12 for
            // boat 1, 10 for boats 2-5 and 8 from boat 6. The width is 188 for boats 1-5, 224 for
            // 6-9 and 280 for 10-12.
            if (finalBoatIndex < 6)
            {
                if (finalBoatIndex == 1)
                {
                    sprite_Oar.transform.parent.localPosition = new Vector3(0, 12, 0);
                }
                else
                {
                    sprite_Oar.transform.parent.localPosition = new Vector3(0, 10, 0);
                }

                sprite_Oar_Bg.SetDimensions(188, 30);
            }
			else if (finalBoatIndex < 10)
			{
				sprite_Oar.transform.parent.localPosition = new Vector3(0, 8, 0);
				sprite_Oar_Bg.SetDimensions(224, 30);
			}
			else
			{
				sprite_Oar.transform.parent.localPosition = new Vector3(0, 8, 0);
				sprite_Oar_Bg.SetDimensions(280, 30);
			}
        }
		else if (finalBoatIndex == 13)
		{
			object_Oar[1].SetActive(true);
		}
		else if (finalBoatIndex == 14)
		{
			object_Oar[2].SetActive(true);
		}
		else
		{
			object_Oar[3].SetActive(true);
		}
	}
}
