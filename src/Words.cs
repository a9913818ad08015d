/*
 * Holds a list of strings in a field named xml, marked serializable so Unity can serialize it.
 */
using System.Collections.Generic;

[System.Serializable]
public class Words {

    public List<string> xml;
}
