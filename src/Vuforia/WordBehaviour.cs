/*
 * Concrete, empty subclass of WordAbstractBehaviour that adds no members.
 */
using UnityEngine;

namespace Vuforia
{
    public class WordBehaviour : WordAbstractBehaviour
    {
    }
}
