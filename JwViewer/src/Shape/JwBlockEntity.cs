using System.Collections.Generic;
using JwFile;

namespace JwViewer.Shape
{
    /// <summary>
    /// One block definition: its number, its name and its items as shapes in definition
    /// coordinates. The shapes wrap the definition's records, so the reader must outlive them.
    /// </summary>
    public class JwBlockEntity
    {
        public int Number { get; }
        public string Name { get; }
        public List<JwShape> Shapes { get; } = new List<JwShape>();

        public JwBlockEntity(JwwDataList data, JwwToShapeConverter converter)
        {
            Number = data.Number;
            Name = data.Name;
            foreach (JwwData item in data.DataList)
            {
                JwShape? shape = converter.Convert(item);
                if (shape != null)
                {
                    Shapes.Add(shape);
                }
            }
        }
    }
}
