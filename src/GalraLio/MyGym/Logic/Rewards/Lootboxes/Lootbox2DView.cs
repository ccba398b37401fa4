/*
 * Shows a lootbox as a flat image instead of its skinned mesh, choosing the texture by lootbox
 * type, and plays a 2D animation once the box is ready to collect. Becoming ready also starts a
 * timer, and Update then collects automatically after the delay unless the backpack quest reward
 * would not fit in storage. Collecting brings the mesh back and hides the image before the base
 * collection runs.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using System.ComponentModel;

using UnityEngine;
using UnityEngine.UI;
using UnityWeld.Binding;

namespace GalraLio.MyGym.Logic.Rewards.Lootboxes
{
    [Binding]
    public class Lootbox2DView : LootboxView, INotifyPropertyChanged
    {
        [SerializeField, EditorAssigned]
        private Image _presenter;

        [SerializeField, EditorAssigned]
        private List<LootboxView.TypedTexture> _textures2D;

        [SerializeField, EditorAssigned]
        private float _timeForAutoClaim = 3.0f;

        private Animator _animator2D;
        /// <summary>
        /// Time.time at which auto-claim fires, with zero meaning none is pending; ready at 10s
        /// with the default 3s delay gives 13.
        /// </summary>
        private float _autoClaimTime;
        public event PropertyChangedEventHandler PropertyChanged;

        [Inject]
        public Quests.Facade.LogicQuests LogicQuests { get; set; }

        [Inject]
        public Storables.IStorage Storage { get; set; }

        [Binding]
        public bool StorageIsFull
        {
            get
            {
                if (!IsReadyToCollect)
                    return false;

                // If there is no backpack quest, resourcesAmount is null and the comparison below
                // yields false.
                var backpackQuest = LogicQuests.DailyQuests.Quests.FirstOrDefault(quest => quest.DailyQuestType.Equals(Data.Quests.DailyQuest.DailyQuestType.BackPack));
                int? resourcesAmount = backpackQuest?.RewardResource.Sum(entry => entry.Value);
                // Example: capacity 20 and 17 stored leave 3 free, so a reward totalling 5 makes
                // this true.
                int potentiallyFreeSpace = Storage.Capacity - Storage.CountTotal;

                return resourcesAmount > potentiallyFreeSpace && resourcesAmount != null;
            }
        }

        private void Awake()
        {
            base.Awake();

            if (_presenter == null)
                _presenter = GetComponentInChildren<Image>();

            // The presenter's object must carry an Animator; it stays off until the box is ready.
            _animator2D = _presenter.gameObject.GetComponent<Animator>();
            _animator2D.enabled = false;
        }

        public override void InitWith(Lootbox lootbox)
        {
            base.InitWith(lootbox);

            // Without a presenter the mesh stays visible and no sprite is set.
            if (_presenter == null)
                return;

            SkinnedMeshRenderer.enabled = false;

            var texture = _textures2D.FirstOrDefault(entry => Lootbox.Type.Equals(entry.Type))?.Texture as Texture2D;
            if (texture != null)
            {
                _presenter.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
        }

        public override void SetIsReadyToCollect(bool value)
        {
            base.SetIsReadyToCollect(value);

            _animator2D.enabled = value;
            if (value)
            {
                _autoClaimTime = Time.time + _timeForAutoClaim;

                _animator2D.Play(0);
            }
        }

        private void Update()
        {
            if (_autoClaimTime > 0f && Time.time - _autoClaimTime > 0f)
            {
                // Cleared before the check, so each readiness gets one attempt; a full storage
                // skips it without retrying.
                _autoClaimTime = 0f;

                if (!StorageIsFull)
                {
                    TryCollect();
                }
            }
        }

        public override void TryCollect()
        {
            // Prevents collecting twice or before the box is ready.
            if (IsOpening || !IsReadyToCollect)
                return;

            SkinnedMeshRenderer.enabled = true;
            _presenter.enabled = false;

            base.TryCollect();
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            // A local copy keeps the null check and the invoke on the same delegate.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
