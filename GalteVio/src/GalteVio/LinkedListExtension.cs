/*
 * Finds nodes in a LinkedList by a predicate on their values, and copies the values from a given
 * node to the tail into a List.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalteVio
{
    /// <summary>
    /// System.Collections.Generic.LinkedList类型的拓展方法
    /// </summary>
    public static class LinkedListExtension
    {
        /// <summary>
        /// 从链表获取符合条件的第一个节点
        /// </summary>
        public static LinkedListNode<T> FindFirstNode<T>(this LinkedList<T> source, Func<T, bool> predicate) where T : class
        {
            // The value found first is located again with Find, which returns the first node
            // holding an equal value; when nothing matches, Find(null) returns the first node that
            // holds null, or null.
            var firstNode = source.FirstOrDefault(n => predicate(n));
            return source.Find(firstNode);
        }

        /// <summary>
        /// 从链表获取符合条件的最后一个节点
        /// </summary>
        public static LinkedListNode<T> FindLastNode<T>(this LinkedList<T> source, Func<T, bool> predicate) where T : class
        {
            var lastNode = source.LastOrDefault(n => predicate(n));
            // FindLast returns the last node holding a value equal to the one matched, mirroring
            // FindFirstNode from the tail.
            return source.FindLast(lastNode);
        }
        
        /// <summary>
        /// 获取从链表当前节点到链表尾部的集合
        /// </summary>
        public static List<T> GetAfterNodes<T>(this LinkedList<T> source, LinkedListNode<T> currentNode) where T : class
        {
            if (currentNode == null)
            {
                //如果currentNode为空则获取所有，等价于source.ToList();
                currentNode = source.First;
            }

            var currentNodes = new List<T>();

            // The starting node is included, e.g. for a list A, B, C and the node of B the result
            // is [B, C].
            for (var node = currentNode; node != null; node = node.Next)
            {
                currentNodes.Add(node.Value);
            }
            return currentNodes;
        }
    }
}
