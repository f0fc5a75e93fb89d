using System;
using System.Collections.Generic;
using System.Linq;
using DALSALIN.MAUI.Enums;

namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// Fixed picker lists. Callers map a choice by its position, so the orders must stay.
    /// </summary>
    public static class StaticContentLoader
    {
        /// <summary>
        /// In PhoneType order: home, cell, work.
        /// </summary>
        public static List<string> LoadPhoneNumberTypes() =>
            new() { Constants.PhoneNumberTypeHome, Constants.PhoneNumberTypeMobile, Constants.PhoneNumberTypeWork };

        /// <summary>
        /// Display names, in the order of RelationshipValue.
        /// </summary>
        public static List<string> LoadRelationship() =>
            new() { "Spouse", "Roommate", "Property Manager", "Employee", "President", "Other" };

        /// <summary>
        /// The relationship categories sent to the service.
        /// </summary>
        public static List<string> RelationshipValue() => Enum.GetNames<Relationship>().ToList();
    }
}
