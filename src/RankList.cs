/*
 * Plain data holder pairing order numbers with string lists, plus a Ninjia time.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankList
{
    public int order1;
    public List<string> list1;
    public int order2;
    public List<string> list2;
    public int orderNinjia;
    public string timeNinjia;
    public List<string> listNinjia;
}
