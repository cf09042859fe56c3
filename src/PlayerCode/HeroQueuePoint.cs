using UnityEngine;

using UnityEngine.AI;



namespace CodeBase.PlayerCode

{

	public class HeroQueuePoint : MonoBehaviour

	{

		[SerializeField]

		private NavMeshAgent navMeshAgent;

		private Transform target;

		/// <summary>
		/// Starts true, so every queue spot counts as available until something claims it.
		/// </summary>
		public bool IsFree { get; set; } = true;



		private void Awake()
		{
			// The spot queues behind the hero, so the hero is what it walks to.
			target = FindObjectOfType<HeroController>().transform;
		}

		private void Update()
		{
			MoveToTarget();
		}

		private void MoveToTarget()
		{
			navMeshAgent.SetDestination(target.position);
		}

	}

}
