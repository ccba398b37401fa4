/*
 * Lists three ways a character type key can be compared: by gender, by type name, or by full
 * match.
 */
using JetBrains.Annotations;
using GalraLio.MyGym.Data.Person;
using UnityEngine;

namespace GalraLio.MyGym.View.Actors.Setup
{
    public enum CharacterTypeKeyMatchType
    {
        GenderMatch,
        TypeNameMatch,
        FullMatch
    }
}
