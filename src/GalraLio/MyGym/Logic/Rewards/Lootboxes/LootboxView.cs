using System;
using UnityEngine;

namespace GalraLio.MyGym.Logic.Rewards.Lootboxes
{
	/// <summary>
	/// 3D view of a lootbox: it is set ready to collect, then opens once on collect and hands the
	/// box out through Collected.
	/// </summary>
	public class LootboxView : strange.extensions.mediation.impl.View
	{
		[Serializable]
		public class TypedTexture
		{
			public string Type;
			public Texture Texture;
		}

		private Animator animator;

		public Lootbox Lootbox { get; private set; }

		public SkinnedMeshRenderer SkinnedMeshRenderer { get; private set; }

		public bool IsReadyToCollect { get; private set; }

		public bool IsOpening { get; private set; }

		public event Action<Lootbox> Collected = lootbox => { };

		protected override void Awake()
		{
			base.Awake();
			SkinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
			animator = GetComponent<Animator>();
		}

		public virtual void InitWith(Lootbox lootbox)
		{
			Lootbox = lootbox;
			IsReadyToCollect = false;
			IsOpening = false;
		}

		public virtual void SetIsReadyToCollect(bool value)
		{
			IsReadyToCollect = value;
		}

		public virtual void TryCollect()
		{
			if (IsOpening || !IsReadyToCollect)
				return;

			IsOpening = true;
			if (animator != null)
				animator.SetTrigger(Animator.StringToHash("Open"));
			Collected(Lootbox);
		}
	}
}
