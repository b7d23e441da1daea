/*
 * Extension methods let code on any thread update Windows Forms controls. Every method except
 * ComboWidth checks InvokeRequired: off the thread that owns the control's handle, it runs the
 * same operation through a blocking Invoke, and otherwise it runs it directly. The AddNode
 * overloads hand back the value produced on the UI thread by casting Invoke's object result.
 * ComboWidth measures item text to find the width a combo box needs.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ExtensionMethods
{
  public static class ControlExtensions
  {
    public static void ControlVisible(this Control ctrl, bool enable)
    {
      // Any exception raised while marshalling or setting Visible is caught and discarded, so the
      // caller gets no signal that the change failed.
      try
      {
        if (ctrl.InvokeRequired)
        {
          ctrl.Invoke(new MethodInvoker(delegate()
          {
            ctrl.Visible = enable;
          }));
          return;
        }

        ctrl.Visible = enable;
      }
      catch
      { }
    }

    public static int ComboWidth(this ComboBox cbx)
    {
      // Stays 0 when Items is empty, so the result is then just the padding width, rounded.
      float maxWidth = 0;
      float padWidth;
      using (Graphics g = Graphics.FromHwnd(cbx.Handle))
      {
        // The width of three X characters in the combo's font is added as slack beyond the widest
        // item text.
        padWidth = g.MeasureString("XXX", cbx.Font).Width;
        foreach (object itm in cbx.Items)
        {
          string txt = itm.ToString();

          SizeF width = g.MeasureString(txt, cbx.Font);

          if (width.Width > maxWidth)
            maxWidth = width.Width;
        }
      }

      // Adding 0.5 before the int cast rounds to the nearest whole number: a widest item of 80.3
      // plus padding of 20.4 gives 101.2, which truncates to 101.
      return (int)(maxWidth + padWidth + 0.5);
    }

    public static void ControlEnable(this Control ctrl, bool enable)
    {
      if (ctrl.InvokeRequired)
      {
        ctrl.Invoke(new MethodInvoker(delegate()
        {
          ctrl.Enabled = enable;
        }));
        return;
      }

      ctrl.Enabled = enable;
    }

    public static void ControlEnabled(this Control ctrl, bool enable)
    {
      if (ctrl.InvokeRequired)
      {
        ctrl.Invoke(new MethodInvoker(delegate()
        {
          ctrl.Enabled = enable;
        }));
        return;
      }

      ctrl.Enabled = enable;
    }

    public static void ControlText(this Control ctrl, string text)
    {
      if (ctrl.InvokeRequired)
      {
        ctrl.Invoke(new MethodInvoker(delegate()
        {
          ctrl.Text = text;
        }));
        return;
      }

      ctrl.Text = text;
    }

    public static void ControlTag(this Control ctrl, object ob)
    {
      if (ctrl.InvokeRequired)
      {
        ctrl.Invoke(new MethodInvoker(delegate()
        {
          ctrl.Tag = ob;
        }));
        return;
      }

      ctrl.Tag = ob;
    }

    public static void NodesClear(this TreeView tvUser)
    {
      if (tvUser.InvokeRequired)
      {
        tvUser.Invoke(new MethodInvoker(delegate()
        {
          tvUser.Nodes.Clear();
        }));
        return;
      }
      tvUser.Nodes.Clear();
    }

    public static int AddNode(this TreeNode root, TreeNode addNode)
    {
      // The marshalling check goes through root.TreeView, so root must already be attached to a
      // tree view.
      if (root.TreeView.InvokeRequired)
      {
        // Invoke returns object, so the index from Nodes.Add is unboxed back to int.
        return (int)root.TreeView.Invoke(new Func<int>(delegate()
        {
          return root.Nodes.Add(addNode);
        }));
      }

      return root.Nodes.Add(addNode);
    }

    public static TreeNode AddNode(this TreeNode root, String name)
    {
      if (root.TreeView.InvokeRequired)
      {
        return (TreeNode)root.TreeView.Invoke(new Func<TreeNode>(delegate()
        {
          return root.Nodes.Add(name);
        }));
      }

      return root.Nodes.Add(name);
    }
    public static void ControlText(this TreeNode root, string name)
    {
      if (root.TreeView.InvokeRequired)
      {
        root.TreeView.Invoke(new MethodInvoker(delegate()
        {
          root.Text = name;
        }));
        return;
      }

      root.Text = name;
    }

    public static TreeNode AddNode(this TreeView root, string name)
    {
      if (root.InvokeRequired)
      {
        return (TreeNode)root.Invoke(new Func<TreeNode>(delegate()
        {
          return root.Nodes.Add(name);
        }));
      }

      return root.Nodes.Add(name);
    }

    /// <summary>
    /// Assigns the whole array as the box's lines in one step, replacing any earlier text.
    /// </summary>
    public static void ControlText(this TextBox ctrl, string[] lines)
    {
      if (ctrl.InvokeRequired)
      {
        ctrl.Invoke(new MethodInvoker(delegate()
        {
          ctrl.Lines = lines;
        }));
        return;
      }

      ctrl.Lines = lines;
    }

    public static void AddItem(this ListView ctrl, ListViewItem item)
    {

      if (ctrl.InvokeRequired)
      {
        ctrl.Invoke(new MethodInvoker(delegate()
        {
          ctrl.Items.Add(item);
        }));
        return;
      }

      ctrl.Items.Add(item);
    }
  }
}
