using UnityEngine;

public class Elf_Behaviour : MonoBehaviour
{
    // Inspector objects: the elf actor's sword and the Oli riding with it.
    public GameObject _sword;
    public GameObject _oli;

    public void Make_Elf_Oli_Invisible()
    {
        _oli.SetActive(false);
    }
}
