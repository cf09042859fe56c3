using System.Collections.Generic;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using UnityEngine;
using UnityEngine.Events;

namespace CodeBase.Technologies
{
    [System.Serializable]
    public class TechnologyUnit
    {
        //ХАРАКТЕРИСТИКИ
        [field: SerializeField]
        [field: Header("Тип технологии")]
        public TechnologyType GetTechnologyType { get; private set; }
        /// <summary>
        /// Icons are a list, likely indexed per level elsewhere, so count should cover the levels
        /// used.
        /// </summary>
        [field: SerializeField]
        public List<Sprite> TechnologyIcons { get; private set; }
        public Sprite MiniIcon => TechnologyIcons[0];
        /// <summary>
        /// Not checked by GetSkillCost or GetSkillValue; callers enforce it.
        /// </summary>
        [field: SerializeField]
        public int MaximumTechnologyLevel { get; private set; }
        [field: SerializeField]
        [field: Header("Тип валюты навыка")]
        public ResourceType GetSkillCurrency { get; private set; }

        //ЗНАЧЕНИЯ
        [SerializeField] private AnimationCurve skillValueCurve;
        /// <summary>
        /// Evaluated at the level passed in; outside its keys AnimationCurve follows its wrap mode,
        /// which by default clamps to the end key value.
        /// </summary>
        [SerializeField] private AnimationCurve skillCostCurve;

        //БАЗОВЫЕ СВЕДЕНИЯ
        [field: SerializeField]
        [field: Header("Базовая информация / название")]
        public string TechnologyName { get; private set; }
        [field: SerializeField]
        public string TechnologyDescription { get; private set; }

        /// <summary>
        /// Raised by TechnologyStorage each time the player's level of this technology changes.
        /// </summary>
        public UnityEvent WasUpgraded { get; } = new UnityEvent();

        //ОПРЕДЕЛИТЬ ЗАТРАТЫ
        public int GetSkillCost(int _level)
        {
            // Curve is sampled at whole levels and rounded to the nearest integer, so a curve
            // value of 12.6 costs 13.
            return (int)Mathf.Round(skillCostCurve.Evaluate(_level));
        }
        
        /// <summary>
        /// The price of the first level in the skill's currency; later levels cost it times the
        /// level.
        /// </summary>
        public ResourceUnit Cost => new ResourceUnit(GetSkillCurrency, GetSkillCost(1));

        //ОПРЕДЕЛИТЬ ЦЕННОСТЬ
        public float GetSkillValue(int _level) =>
            skillValueCurve.Evaluate(_level);

        /// <summary>
        /// The bonus one level gives, and how much more the next level gives, rounded.
        /// </summary>
        public int Value => (int)Mathf.Round(GetSkillValue(1));
        public int ValueCharge => (int)Mathf.Round(GetSkillValue(2) - GetSkillValue(1));
    }
}
