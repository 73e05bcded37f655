/*
 * Wraps a training manager for IManagerDisplay. The typed property reads or replaces it directly,
 * while SetManager casts and throws for any other manager type.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class TrainingManagerDisplay : MonoBehaviour, IManagerDisplay
{
	[SerializeField]
	private TrainingManager _trainingManager;
	public TrainingManager TrainingManager { get { return _trainingManager; } set { _trainingManager = value; } }

	public IManager GetManager()
	{
		return _trainingManager;
	}

	public void SetManager(IManager manager)
	{
		_trainingManager = (TrainingManager)manager;
	}
}
