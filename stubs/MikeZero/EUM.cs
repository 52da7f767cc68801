// Stand-in for the units library (LANNOLOR.Generic.MikeZero): a small table of units, each with
// its quantity group and its factor to the group's base unit, which is also the user's unit.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANNOLOR.Generic.MikeZero
{
    /// <summary>Items (quantities) known to the stand-in.</summary>
    public enum eumItem
    {
        eumIItemUndefined = 999,
        eumITimeUnit = 100212,
    }

    /// <summary>Units known to the stand-in.</summary>
    public enum eumUnit
    {
        eumUUnitUndefined = 0,
        eumUsec = 1,
        eumUmin = 2,
        eumUhour = 3,
        eumUday = 4,
        eumUmeter = 10,
        eumUcentimeter = 11,
        eumUmillimeter = 12,
        eumUfeet = 13,
        eumUm3PerSec = 20,
        eumUliterPerSec = 21,
        eumUft3PerSec = 22,
    }

    /// <summary>
    /// A quantity: the item's description and the abbreviation of its unit.
    /// </summary>
    public class eumQuantity
    {
        public string ItemDescription { get; set; }
        public string UnitAbbreviation { get; set; }
    }

    /// <summary>
    /// Unit lookups and conversions over the stand-in's table.
    /// </summary>
    public static class EUMWrapper
    {
        private class UnitInfo
        {
            public eumUnit Unit;
            public string Abbreviation;
            public string Group;
            public double Factor;
        }

        // The first unit of each group is its base unit.
        private static readonly UnitInfo[] Units =
        {
            new UnitInfo { Unit = eumUnit.eumUsec, Abbreviation = "sec", Group = "Time", Factor = 1 },
            new UnitInfo { Unit = eumUnit.eumUmin, Abbreviation = "min", Group = "Time", Factor = 60 },
            new UnitInfo { Unit = eumUnit.eumUhour, Abbreviation = "hour", Group = "Time", Factor = 3600 },
            new UnitInfo { Unit = eumUnit.eumUday, Abbreviation = "day", Group = "Time", Factor = 86400 },
            new UnitInfo { Unit = eumUnit.eumUmeter, Abbreviation = "m", Group = "Length", Factor = 1 },
            new UnitInfo { Unit = eumUnit.eumUcentimeter, Abbreviation = "cm", Group = "Length", Factor = 0.01 },
            new UnitInfo { Unit = eumUnit.eumUmillimeter, Abbreviation = "mm", Group = "Length", Factor = 0.001 },
            new UnitInfo { Unit = eumUnit.eumUfeet, Abbreviation = "ft", Group = "Length", Factor = 0.3048 },
            new UnitInfo { Unit = eumUnit.eumUm3PerSec, Abbreviation = "m^3/s", Group = "Discharge", Factor = 1 },
            new UnitInfo { Unit = eumUnit.eumUliterPerSec, Abbreviation = "l/s", Group = "Discharge", Factor = 0.001 },
            new UnitInfo { Unit = eumUnit.eumUft3PerSec, Abbreviation = "ft^3/s", Group = "Discharge", Factor = 0.028316846592 },
            new UnitInfo { Unit = eumUnit.eumUUnitUndefined, Abbreviation = "-", Group = "Undefined", Factor = 1 },
        };

        private static UnitInfo Find(int unit)
        {
            return Units.FirstOrDefault(u => (int)u.Unit == unit);
        }

        /// <summary>The units that the item may be given in; none for an unknown item.</summary>
        public static eumUnit[] GetItemAllowedUnits(eumItem item)
        {
            return item == eumItem.eumITimeUnit
                ? Units.Where(u => u.Group == "Time").Select(u => u.Unit).ToArray()
                : new eumUnit[0];
        }

        /// <summary>The user's unit of an item, the base unit of its group.</summary>
        public static bool eumGetItemUserUnit(int item, out int unit)
        {
            var allowed = GetItemAllowedUnits((eumItem)item);
            unit = allowed.Length > 0 ? (int)allowed[0] : (int)eumUnit.eumUUnitUndefined;
            return allowed.Length > 0;
        }

        public static bool eumGetUnitAbbreviation(int unit, out string abbreviation)
        {
            var info = Find(unit);
            abbreviation = info == null ? string.Empty : info.Abbreviation;
            return info != null;
        }

        /// <summary>Converts within one group; across groups the value is left as it is and false is returned.</summary>
        public static bool eumConvertUnit(int fromUnit, double value, int toUnit, out double result)
        {
            var from = Find(fromUnit);
            var to = Find(toUnit);
            result = value;
            if (from == null || to == null || from.Group != to.Group)
                return false;
            result = value * from.Factor / to.Factor;
            return true;
        }

        /// <summary>The unit with the given abbreviation, compared without regard to case.</summary>
        public static bool TryGetUnit(string abbreviation, out eumUnit unit)
        {
            var info = Units.FirstOrDefault(u => string.Equals(u.Abbreviation, abbreviation, StringComparison.OrdinalIgnoreCase));
            unit = info == null ? eumUnit.eumUUnitUndefined : info.Unit;
            return info != null;
        }

        /// <summary>
        /// Converts the values in place to the user's unit, leaving delete values as they are, and
        /// gives the user's unit's abbreviation.
        /// </summary>
        public static string ToUserUnit(eumUnit unit, float[] values, float deleteValue)
        {
            var userUnit = GetUserUnit(unit);
            for (int i = 0; i < values.Length; i++)
            {
                double converted;
                if (values[i] != deleteValue && eumConvertUnit((int)unit, values[i], (int)userUnit, out converted))
                    values[i] = (float)converted;
            }
            return GetUserUnitAbbreviation(unit);
        }

        /// <summary>The abbreviation of the user's unit for the unit's group.</summary>
        public static string GetUserUnitAbbreviation(eumUnit unit)
        {
            string abbreviation;
            eumGetUnitAbbreviation((int)GetUserUnit(unit), out abbreviation);
            return abbreviation;
        }

        /// <summary>The base unit of the unit's group, which is the user's unit for it.</summary>
        public static eumUnit GetUserUnit(eumUnit unit)
        {
            var info = Find((int)unit);
            return info == null ? unit : Units.First(u => u.Group == info.Group).Unit;
        }
    }
}
