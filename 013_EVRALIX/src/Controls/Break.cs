using System;
using System.Collections.Generic;
using System.Drawing;

namespace EVRALIX.Controls
{
    /// <summary>
    /// Класс для хранения пороговых значений классификации
    /// </summary>
    public class Break
    {
        /// <summary>
        /// Percent and Count are not set here and stay zero until the caller fills them in.
        /// </summary>
        public float Value { get; set; }
        public float Percent { get; set; }
        public int Count { get; set; }
        public Color Color { get; set; }
        public string Label { get; set; }

        public Break(float value, string label = "")
        {
            Value = value;
            // An empty or null label falls back to the value's text, so Label is never empty after
            // construction.
            Label = string.IsNullOrEmpty(label) ? value.ToString() : label;
        }

        /// <summary>
        /// Создает регулярную шкалу классификации с заданным числом категорий
        /// </summary>
        /// <param name="minVal">Минимальное значение</param>
        /// <param name="maxVal">Максимальное значение</param>
        /// <param name="count">Количество категорий</param>
        /// <returns>Список значений классов</returns>
        public static List<Break> RegularScale(float minVal, float maxVal, int count = 0)
        {
            // At least two breaks are needed so the divisor count - 1 is never zero.
            if (count < 2) count = 2;

            // With count breaks there are count - 1 intervals, so the last break lands exactly on
            // maxVal. Example: 0..10 with count 3 gives 0, 5, 10.
            float interval = (maxVal - minVal) / (count - 1);
            List<Break> breaks = new List<Break>();

            for (int i = 0; i < count; i++)
            {
                float val = minVal + i * interval;
                string label;

                if (i == count - 1)
                {
                    // Последний интервал: ≥ значения
                    label = string.Format(" ≥ {0}", Math.Round(val, 2));
                }
                else
                {
                    // Интервал [val - val+interval)
                    label = string.Format("{0} - {1}", Math.Round(val, 2), Math.Round(val + interval, 2));
                }

                breaks.Add(new Break(val, label));
            }

            return breaks;
        }

        /// <summary>
        /// Создает шкалу классификации с предопределенными пороговыми значениями
        /// </summary>
        /// <param name="values">Список пороговых значений</param>
        /// <param name="minVal">Минимально допустимое значение</param>
        /// <param name="maxVal">Максимально допустимое значение</param>
        /// <param name="count">Количество категорий (не используется)</param>
        /// <returns>Список значений классов</returns>
        public static List<Break> PredefinedScale(float[] values, float minVal, float maxVal, int count = 0)
        {
            List<Break> breaks = new List<Break>();

            for (int i = 0; i < values.Length; i++)
            {
                // Only thresholds inside [minVal, maxVal] become breaks, so a narrow range can
                // yield few or no breaks, and an empty list is returned when none fit.
                if (values[i] >= minVal && values[i] <= maxVal)
                {
                    string label;
                    // A value equal to maxVal is labelled open-ended even when later values exist,
                    // because those later values fall outside the range and are dropped, so the
                    // legend ends here.
                    if (i == values.Length - 1 || values[i] == maxVal)
                    {
                        label = string.Format(" ≥ {0:F1}", values[i]);
                    }
                    else
                    {
                        // Safe to read values[i + 1] because this branch is never reached on the
                        // last element; the upper bound may lie above maxVal and still appears in
                        // the label.
                        label = string.Format("{0:F1} - {1:F1}", values[i], values[i + 1]);
                    }

                    breaks.Add(new Break(values[i], label));
                }
            }

            return breaks;
        }

        /// <summary>
        /// Создает шкалу толщин волн по шкале Дугласа
        /// </summary>
        /// <param name="minVal">Минимально допустимое значение</param>
        /// <param name="maxVal">Максимально допустимое значение</param>
        /// <param name="count">Количество категорий (не используется)</param>
        /// <returns>Список значений классов</returns>
        public static List<Break> DouglasScale(float minVal, float maxVal, int count = 0)
        {
            float[] values = { 0.1f, 0.5f, 1.25f, 2.5f, 4f, 6f, 9f, 14f };
            return PredefinedScale(values, minVal, maxVal, count);
        }

        /// <summary>
        /// Создает шкалу скорости ветра по шкале Бофорта
        /// </summary>
        /// <param name="minVal">Минимально допустимое значение</param>
        /// <param name="maxVal">Максимально допустимое значение</param>
        /// <param name="count">Количество категорий (не используется)</param>
        /// <returns>Список значений классов</returns>
        public static List<Break> BeaufortScale(float minVal, float maxVal, int count = 0)
        {
            // Проверка на вырожденный диапазон
            if (maxVal <= minVal)
            {
                // Строим два класса вокруг среднего значения
                float avgVal = (minVal + maxVal) / 2.0f;
                // The spread is half the midpoint, so the two values are 0.5 and 1.5 times the
                // midpoint. Example: min = max = 4 gives 2 and 6. For a zero midpoint both values
                // are zero.
                float diff = avgVal / 2.0f;

                float[] vals = { avgVal - diff, avgVal + diff };
                List<Break> ou = new List<Break>();

                // Добавляем два класса: основной и следующий
                ou.Add(new Break(vals[0], string.Format("{0:F1} - {1:F1}", vals[0], vals[1])));
                ou.Add(new Break(vals[1], string.Format(" ≥ {0:F1}", vals[1])));

                return ou;
            }

            float[] values = {
                0.5f, 1.5f, 3.3f, 5.5f, 8f,
                10.8f, 13.9f, 17.2f, 20.8f, 24.5f,
                28.5f, 32.7f
            };

            return PredefinedScale(values, minVal, maxVal, count);
        }

        public override string ToString()
        {
            return !string.IsNullOrEmpty(Label) ? Label : Value.ToString();
        }
    }
}
