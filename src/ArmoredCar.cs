/*
 * Armoured NPC car that scatters banknote pickups around itself when a hit leaves its HP at zero.
 * The nested config picks a random total value, splits it across the configured kinds and clones
 * that many objects from each kind's pool under the car's parent tile.
 */
using UnityEngine;
using System;

[AddComponentMenu("Scripts/ssboy/ArmoredCar")]
public class ssArmoredCar : ssNPCVehicle{

	[Serializable]
	public class Banknote : PrefabCfg
	{
		public int Value;
		public float Rate;
		[HideInInspector,System.NonSerialized]
		public int count;
	}

	[Serializable]
	public class BanknoteCfg
	{
		public Banknote[] Banknotes;
		public int minValue;
		public int maxValue;
		int BanknoteKind;

		public void Init()
		{
			BanknoteKind = Banknotes.Length;
			for(int i = 0; i < BanknoteKind; i++)
			{
				Banknotes[i].Init();
			}
		}

		public void ThrowBanknote(Vector3 carPos, Transform TileTrans)
		{
			if (BanknoteKind <= 0) 
			{
				return;	
			}
			
			// Random.Range with ints excludes the upper bound, so totals run from minValue to
			// maxValue-1.
			int totalValue = UnityEngine.Random.Range (minValue, maxValue);
			if (totalValue <= 0) 
			{
				return;
			}
			Vector3 tempPos = carPos;
            tempPos.z += 5f;
			int remainValue = totalValue;
			for(int i = 0; i < BanknoteKind - 1 && remainValue > 0; i++)
			{
				// Worked: total 100 with a kind of Value 50 and Rate 0.5 gives (int)(50)/50 = 1
				// note, leaving 50.
				Banknotes[i].count = (int)(totalValue * Banknotes[i].Rate)/Banknotes[i].Value;
				remainValue -= Banknotes[i].count * Banknotes[i].Value;
			}
			// The last kind takes whatever value remains as its count, without dividing by its
			// Value.
			Banknotes[BanknoteKind-1].count = remainValue;
			for(int i = 0; i < BanknoteKind; i++)
			{
				for(int j = 0; j < Banknotes[i].count; j++)
				{
					GameObject obj = ssGameWorld.Clone(Banknotes[i].pool,TileTrans);
					tempPos.x = UnityEngine.Random.Range(carPos.x - 15, carPos.x + 15);
                    tempPos.y = UnityEngine.Random.Range(carPos.y -8f, carPos.y +8f);
					// Each note sits 5 units ahead of the car on z, at a random spot within 15
					// units on x and 8 on y.
					obj.transform.position = tempPos;
				}
			}

		}
	}

	public BanknoteCfg banknoteCfg;
    
    protected override void Awake()
    {
        base.Awake();
        banknoteCfg.Init();
    }

	public override void Beharmed (int harm)
	{
		base.Beharmed (harm);

        if (HP == 0)
        {
            banknoteCfg.ThrowBanknote(selfTransform.position, selfTransform.parent);
        }
	}
}
