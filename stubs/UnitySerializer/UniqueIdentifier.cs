// Stand-in for UnitySerializer's UniqueIdentifier (a MonoBehaviour): gives its object an Id, unique among the live identifiers.
using System;
using UnityEngine;

public class UniqueIdentifier : MonoBehaviour
{
	public string _id = string.Empty;

	public string Id
	{
		get
		{
			if (string.IsNullOrEmpty(_id)) _id = Guid.NewGuid().ToString();
			return _id;
		}
		set { _id = value; }
	}

	void Awake()
	{
		if (string.IsNullOrEmpty(_id)) return;
		foreach (UniqueIdentifier other in FindObjectsOfType<UniqueIdentifier>())
			if (other != this && other._id == _id)
			{
				_id = string.Empty;
				return;
			}
	}
}
