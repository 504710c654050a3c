/*
 * Caps an Entry's text at MaxLength characters by hooking TextChanged while attached and trimming
 * whenever the text grows past the limit.
 */
using Xamarin.Forms;

namespace BeldaZo.Behaviors
{
    public class EntryLengthValidatorBehavior : Behavior<Entry>
    {
        public int MaxLength { get; set; }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnEntryTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.TextChanged -= OnEntryTextChanged;
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry) sender;
            // Only the final character is dropped, but assigning Text raises TextChanged again, so
            // a longer paste shrinks one character per event until it fits; with MaxLength left at
            // 0, any text ends up empty.
            if (entry.Text != null && entry.Text.Length > MaxLength)
            {
                var text = entry.Text;
                text = text.Remove(text.Length - 1);
                entry.Text = text;
            }

        }
    }
}
