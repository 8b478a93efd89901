/*
 * Markup extension that gives a XAML property all values of the enum type passed to its
 * constructor, optionally narrowed by a filter chosen through GraphIdentifier. ProvideValue picks
 * the filter by key, falls back to keeping every value, and returns a lazily filtered sequence
 * over Enum.GetValues.
 */
using FasteningManager.DataModels.DTOs.Defines;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Markup;

namespace FasteningManager.Core.Attachments
{
    /// <summary>
    /// EnumListExtension
    /// </summary>
    public class EnumListExtension : MarkupExtension
    {
        private readonly Type enumType;

        public string GraphIdentifier
        {
            get;
            set;
        }

        /// <summary> コンストラクタ </summary>
        /// <param name="type"></param>
        public EnumListExtension(Type type)
        {
            this.enumType = type;
        }

        /// <summary>
        /// ProvideValue
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {

            // "OkGraph" keeps values whose integer value, read as LineGraphSpan, is above 2, e.g.
            // 3 stays and 2 is dropped; an unset or unmatched GraphIdentifier makes FirstOrDefault
            // return the default tuple, whose Filter is null.
            Func<object, bool>? filter =
                new (string Key, Func<object, bool> Filter)[]
                {
                    new ("OkGraph", x => (int)(LineGraphSpan)x > 2),

                }.FirstOrDefault((x) => x.Key == GraphIdentifier).Filter;

            if (filter is null)
            {
                filter = (x) => true;
            }

            var enumValues = GetEnumValues();

            return enumValues.Where(filter);
        }

        /// <summary>
        /// GetEnumValues
        /// </summary>
        /// <returns></returns>
        private IEnumerable<object> GetEnumValues()
        {
            foreach (var itemEnum in Enum.GetValues(enumType))
            {
                yield return itemEnum;
            }

            yield break;
        }
    }
}
