/*
 * Lists every spark the avatar holds, one pooled SparkInventoryView each, and passes clicks
 * outward through onSparkClicked. Each Refresh rebuilds the whole list from GlobalGameData.
 */
using System;
using System.Collections.Generic;
using BeastBreaker.Data;
using UnityEngine;
using UnityEngine.UI;

namespace BeastBreaker.UI
{
    public class InventoryView : MonoBehaviour
    {
        [SerializeField] private PrefabPool sparkPool;
        [SerializeField] private Toggle viewMotesToggle;
        public event Action<SparkData> onSparkClicked;

        public IEnumerable<SparkInventoryView> sparkViews => views;

        private readonly List<SparkInventoryView> views = new List<SparkInventoryView>();

        private bool showMotes;

        private void Awake()
        {
            viewMotesToggle.onValueChanged.AddListener(OnViewMotesChanged);
        }

        public void Refresh()
        {
            // Old views are unhooked before the pool despawns them, so a view reused by Spawn is
            // not subscribed twice.
            foreach (SparkInventoryView view in views)
            {
                view.onClicked -= OnSparkClicked;
            }
            views.Clear();
            sparkPool.DespawnAll();
            foreach ((SparkData data, AvatarSparkData.SparkAmounts amounts) in GlobalGameData.I.avatarData.sparkData
                         .GetAll())
            {
                SparkInventoryView sparkView = sparkPool.Spawn<SparkInventoryView>();
                sparkView.onClicked += OnSparkClicked;
                sparkView.Refresh(data, amounts, showMotes);
                views.Add(sparkView);
            }
        }

        /// <summary>
        /// The toggle's new state is stored and then the list is rebuilt with it.
        /// </summary>
        private void OnViewMotesChanged(bool show)
        {
            showMotes = show;
            Refresh();
        }

        private void OnSparkClicked(SparkData sparkData)
        {
            // Listeners run before the rebuild, so any change they make to spark amounts shows in
            // the refreshed list.
            onSparkClicked?.Invoke(sparkData);
            Refresh();
        }
    }
}
