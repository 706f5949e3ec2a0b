/*
 * A trie of words given as string arrays. Each node holds parallel heads and tails arrays, and eow
 * marks a word that ends at that node. Trees are built with Insert, or read back by Load from
 * bytes written by Export; Load also sets the depths that split small words from big ones. Count
 * and SmallCount are cached on first use. The Random*Word methods pick uniformly by walking those
 * counts, and return the pieces deepest-first.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class Dict {
  public bool eow;
  public string[] heads;
  public Dict[] tails;
  /// <summary>
  /// Words of length at most small count as small, judged by node depth.
  /// </summary>
  public static int small = 6;

  /// <summary>
  /// -1 marks a value not yet set or counted; the counts keep their first result.
  /// </summary>
  int depth = -1;
  int count = -1;
  int small_count = -1;

  public Dict () { MakeEmpty(); }
  public Dict (string c, Dict d) { MakeList(c, d); }

  /// <summary>
  /// Builds a single chain for w[i..]; the last node is the word's end.
  /// </summary>
  public Dict (string[] w, int i) {
    if (i >= w.Length) {
      MakeEmpty();
      eow = true;
      return;
    }
    Dict d = new Dict(w, i+1);
    MakeList(w[i], d);
  }

  public void MakeEmpty () {
    eow = false;
    heads = new string[0];
    tails = new Dict[0];
  }

  public void MakeList (string c, Dict d) {
    eow = false;
    heads = new string[] { c };
    tails = new Dict[] { d };
  }

  /// <summary>
  /// Existing branches are reused; a new slot starts null and gets a fresh node.
  /// </summary>
  public void Insert (string[] word) {
    Dict node = this;
    foreach (string str in word) {
      int index = node.Add(str);
      Dict next = node.tails[index];
      if (next == null) next = node.tails[index] = new Dict();
      node = next;
    }
    node.eow = true;
  }

  public int FindIndex (string c) {
    int i = 0;
    foreach (string h in heads) {
      if (h == c) return i;
      i++;
    }
    return -1;
  }

  /// <summary>
  /// Returns the index of c, appending it with a null tail if it is new.
  /// </summary>
  public int Add (string c) {
    int old_size = heads.Length;
    int prev_index = FindIndex(c);
    if (prev_index >= 0 && prev_index < old_size)
      return prev_index;

    int new_size = old_size + 1;
    //Init NEW arrays (NOT Arrays.Copy)
    string[] h = new string[new_size];
    Dict[] t = new Dict[new_size];
    for (int i = 0; i < old_size; i++) {
      h[i] = heads[i]; t[i] = tails[i];
    }

    h[old_size] = c;
    t[old_size] = null;
    heads = h;
    tails = t;

    return old_size;
  }

  /// <summary>
  /// Writes flag 0 for end-of-word, else 1, then a child-count byte, each head as a length byte
  /// plus UTF-8, then the children depth-first. Single bytes cap counts and lengths at 255.
  /// </summary>
  public void Export (System.IO.Stream s) {
    s.WriteByte((byte) (eow ? 0 : 1));
    int size = heads.Length;
    s.WriteByte((byte) size);

    UTF8Encoding e = new UTF8Encoding();

    for (int i = 0; i < size; i++) {
      byte[] a = e.GetBytes(heads[i]);
      s.WriteByte((byte)a.Length);
      foreach (byte b in a) s.WriteByte(b);
    }
    for (int i = 0; i < size; i++) {
      tails[i].Export(s);
    }
  }

  public static Dict Load (System.IO.Stream s) {
    Dict d = UnsafeLoad(s);
    d.SetDepth(0);
    D.Log("Dict Stats: " + d.Count() + " && " + d.SmallCount());
    return d;
  }

  /// <summary>
  /// Reads exactly the layout Export writes, recursing into children in the same order.
  /// </summary>
  private static Dict UnsafeLoad (System.IO.Stream s) {
    Dict d = new Dict();
    d.eow = (s.ReadByte() == 0);
    int size = s.ReadByte();
    d.heads = new string[size];
    d.tails = new Dict[size];

    for (int i = 0; i < size; i++) {
      int length = s.ReadByte();
      byte[] b = new byte[length];
      for (int k = 0; k < length; k++) {
        b[k] = (byte)s.ReadByte();
      }
      d.heads[i] = System.Text.Encoding.UTF8.GetString(b);
    }
    for (int i = 0; i < size; i++) {
      d.tails[i] = UnsafeLoad(s);
    }
    return d;
  }

  /// <summary>
  /// Structural and order-sensitive: the same words inserted in a different order compare unequal.
  /// </summary>
  public bool Equals (Dict that) {
    if (eow != that.eow) return false;
    int size = heads.Length;
    if (size != that.heads.Length) return false;

    for (int i = 0; i < size; i++) {
      if (heads[i] != that.heads[i]) return false;
    }
    for (int i = 0; i < size; i++) {
      if (!tails[i].Equals(that.tails[i])) return false;
    }
    return true;
  }

  public void SetDepth (int d) {
    depth = d;
    foreach (Dict dict in tails)
      dict.SetDepth(d + 1);
  }

  public int Count () {
    if (count >= 0) return count;
    count = 0;
    if (eow) count++;
    foreach (Dict d in tails)
      count += d.Count();
    return count;
  }

  /// <summary>
  /// A node deeper than small adds nothing. A node at depth small counts only itself, so with small
  /// 6 only words of up to 6 pieces are counted.
  /// </summary>
  public int SmallCount () {
    if (small_count >= 0) return small_count;
    small_count = 0;
    if (depth > small) return small_count;
    if (eow) small_count++;
    if (depth >= small) return small_count;
    foreach (Dict d in tails)
      small_count += d.SmallCount();
    return small_count;
  }

  public int BigCount () {
    return Count() - SmallCount();
  }

  /// <summary>
  /// At a node with eow and child counts 2 and 3, selection 0 ends the word here. Selection 3
  /// becomes 2, minus 2 is 0, minus 3 is -3, so it descends into child 1.
  /// </summary>
  public List<string> RandomWord () {
    // Random.Range on int excludes its upper bound, so the range is 0 to Count()-1.
    int selection = UnityEngine.Random.Range(0, Count());
    int size = heads.Length;
    if (size == 0) return new List<string>();
    if (eow && selection == 0) return new List<string>();
    if (eow) selection--;

    for (int i = 0; i < size; i++) {
      selection -= tails[i].Count();
      if (selection < 0) {
        string head = heads[i];
        List<string> l = tails[i].RandomWord();
        l.Add(head);
        return l;
      }
    }
    // Reached only if cached counts disagree with the tree.
    throw new SystemException("selection = " + selection + " & count = " + count);
  }

  public Dict GoDown (string c) {
    int size = heads.Length;
    for (int i = 0; i < size; i++) {
      if (heads[i] == c)
        return tails[i];
    }
    return null;
  }

  /// <summary>
  /// Same walk as RandomWord, weighted by SmallCount.
  /// </summary>
  public List<string> RandomSmallWord () {
    int small_count = SmallCount();
    int selection = UnityEngine.Random.Range(0, small_count);

    int size = heads.Length;
    if (small_count == 1 && eow) return new List<string>();
    if (eow && selection == 0) return new List<string>();
    if (eow) selection--;

    for (int i = 0; i < size; i++) {
      selection -= tails[i].SmallCount();
      if (selection < 0) {
        string head = heads[i];
        List<string> l = tails[i].RandomSmallWord();
        l.Add(head);
        return l;
      }
    }
    throw new SystemException("selection = " + selection + " & count = " + count);
  }

  /// <summary>
  /// A word ending here counts as big only when depth &gt; small.
  /// </summary>
  public List<string> RandomBigWord () {
    int selection = UnityEngine.Random.Range(0, BigCount());
    int size = heads.Length;
    if (size == 0) return new List<string>();
    if (eow && depth > small) {
      if (selection == 0) return new List<string>();
      selection--;
    }

    for (int i = 0; i < size; i++) {
      selection -= tails[i].BigCount();
      if (selection < 0) {
        string head = heads[i];
        List<string> l = tails[i].RandomBigWord();
        l.Add(head);
        return l;
      }
    }
    throw new SystemException("selection = " + selection + " & count = " + count);
  }
}
