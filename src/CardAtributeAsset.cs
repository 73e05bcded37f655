/*
 * Holds a card's attribute list, loaded by card id from the Resources path
 * CardAttribute/Attribute.<cardId>.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

public class CardAtributeAsset : SerializedScriptableObject
{
		public List<CardAttribute> attributes;

		public static CardAtributeAsset Load (string cardId)
		{
				return Resources.Load<CardAtributeAsset> ("CardAttribute/Attribute." + cardId);
		}
}
