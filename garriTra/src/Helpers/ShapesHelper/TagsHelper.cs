using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.ShapesHelper
{
    public static class TagsHelper
    {
        #region 图形 Tag 操作方法

        /// <summary>
        /// 判断图形是否存在指定的 Tag
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="tagName">Tag 名称（键）</param>
        /// <param name="tagValue">Tag 值（值，不指定时则判断 Tag 是否存在）</param>
        /// <returns></returns>
        public static bool HasTag(this Shape shape, string tagName, string tagValue = null)
        {
            // PowerPoint returns an empty string for a missing tag, so with no value given a tag
            // set to an empty string counts as absent.
            var value = shape.Tags[tagName];
            // When a value is given the match is exact and case-sensitive.
            return tagValue == null ? !string.IsNullOrEmpty(value) : value == tagValue;
        }

        /// <summary>
        /// 获取图形指定 Tag 值
        /// </summary>
        /// <param name="shape">图形对象</param>
        /// <param name="tagName">Tag 名称（键）</param>
        /// <param name="defaultString">当 Tag 不存在时的默认值</param>
        /// <returns></returns>
        public static string GetTag(this Shape shape, string tagName, string defaultString = "")
        {
            // A tag stored as an empty string is reported as the default, the same as a missing
            // one.
            var value = shape.Tags[tagName];
            return string.IsNullOrEmpty(value) ? defaultString : value;
        }

        /// <summary>
        /// 获取当前图形已添加的所有 Tag，以词典集合形式返回
        /// </summary>
        /// <param name="shape">图形对象</param>
        /// <param name="defaultString">当 Tag 不存在时的默认值</param>
        /// <returns></returns>
        public static Dictionary<string, string> GetTags(this Shape shape, string defaultString = "")
        {
            // The defaultString parameter is not used here; every tag is copied as stored.
            var tags = new Dictionary<string, string>();
            var tagCol = shape.Tags;
            // The Tags collection is 1-based, hence the index shift.
            for (var i = 0; i < tagCol.Count; i++)
            {
                // Dictionary.Add throws on a duplicate name.
                tags.Add(tagCol.Name(i + 1), tagCol.Value(i + 1));
            }

            // The COM Tags object is released after copying, so only the returned dictionary stays
            // valid.
            if (System.Runtime.InteropServices.Marshal.IsComObject(tagCol))
                System.Runtime.InteropServices.Marshal.ReleaseComObject(tagCol);

            return tags;
        }

        /// <summary>
        /// 设置图形的多个 Tag
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="tags">Tag 词典，其中 “键” 为 Tag 名，“值” 为 Tag 值</param>
        /// <param name="replace">是否替换已有的 Tag 名称和值</param>
        public static void SetTags(this Shape shape, Dictionary<string, string> tags, bool replace = true)
        {
            // A null dictionary is a no-op rather than an error.
            if (tags == null)
                return;
            
            foreach (var tag in tags)
            {
                // With replace false the name is still passed to Tags.Add, so what happens to an
                // existing tag rests on PowerPoint.
                if (replace)
                    shape.Tags.Delete(tag.Key);
                shape.Tags.Add(tag.Key, tag.Value);
            }
        }

        /// <summary>
        /// 设置图形的单个 Tag
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="tagName">Tag 名称</param>
        /// <param name="tagValue">Tag 值</param>
        public static void SetTag(this Shape shape, string tagName, string tagValue)
        {
            // Tags.Add is used for both creating and updating a tag.
            shape.Tags.Add(tagName, tagValue);
        }

        /// <summary>
        /// 删除图形的指定 Tag
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="tagName">Tag 名称</param>
        public static void DeleteTag(this Shape shape, string tagName)
        {
            shape.Tags.Delete(tagName);
        }

        /// <summary>
        /// Evaluated lazily; each enumeration reads the tags again from PowerPoint.
        /// </summary>
        public static IEnumerable<Shape> GetShapesWithTag(this ShapeRange shapeRange, string tagName, string tagValue = null)
        {
            return
                shapeRange.OfType<Shape>().Where(s => s.HasTag(tagName, tagValue));
        }

        #endregion

        #region 幻灯片 Tags 属性

        /// <summary>
        /// 获取幻灯片指定 Tag 值
        /// </summary>
        /// <param name="slide">幻灯片对象</param>
        /// <param name="tagName">Tag 名称（键）</param>
        /// <returns></returns>
        public static string GetTag(this Slide slide, string tagName)
        {
            // Unlike the shape overload there is no default; a missing tag comes back as whatever
            // PowerPoint returns.
            return slide.Tags[tagName];
        }

        /// <summary>
        /// 设置当前幻灯片的 Tag
        /// </summary>
        /// <param name="slide">幻灯片对象</param>
        /// <param name="tagName">Tag 名称</param>
        /// <param name="tagValue">Tag 值</param>
        public static void SetTag(this Slide slide, string tagName, string tagValue)
        {
            slide.Tags.Add(tagName, tagValue);
        }

        #endregion
    }
}
