/*
 * Two extension helpers: one reads a Unity WWWForm's encoded body as UTF-8 text, the other drops
 * every item equal to a given value from a Stack and keeps the rest in their original order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Modules.App.Extensions
{
    public static class CustomExtensions
    {
        /// <summary>
        /// Returns an empty string for a null form or an empty body.
        /// </summary>
        public static string GetStringData(this WWWForm form)
        {
            String result = String.Empty;

            if (form == null) return result;

            byte[] data = form.data;
            if (data != null && data.Length > 0)
            {
                result = Encoding.UTF8.GetString(data);
            }
            return result;
        }

        public static void RemoveObject<T>(this Stack<T> stack, T exceptedObject)
        {
            List<T> tempList = new List<T>();

            while (stack.Count > 0)
            {
                T currentObject = stack.Pop();
                if (!currentObject.Equals(exceptedObject))
                    tempList.Add(currentObject);
            }

            // Pushes back in reverse of pop order so the survivors regain their order; e.g.
            // top-to-bottom A, B, C with B removed pops A and C into the list, then pushes C and
            // A, leaving A on top.
            for (int i = tempList.Count - 1; i >= 0; i--)
                stack.Push(tempList[i]);
        }
    }
}
