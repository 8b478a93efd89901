/*
 * Bridges PasswordBox.Password, which is not a dependency property, to an attached Password
 * property that binds two-way by default. IsAttached hooks PasswordChanged, which copies typed
 * text into Password, and the first change of Password turns IsAttached on. A value arriving from
 * the binding is written to the box with the handler detached, so the write does not echo back.
 */
using System.Windows;
using System.Windows.Controls;

namespace FasteningManager.Core.Attachments;

public class PasswordBoxHelper
{
    public static readonly DependencyProperty IsAttachedProperty =
        DependencyProperty.RegisterAttached("IsAttached", typeof(bool),
            typeof(PasswordBoxHelper), new FrameworkPropertyMetadata
            {
                PropertyChangedCallback = IsAttachedPropertyChanged
            });

    public static bool GetIsAttached(DependencyObject obj)
    {
        return (bool)obj.GetValue(IsAttachedProperty);
    }

    public static void SetIsAttached(DependencyObject obj, bool value)
    {
        obj.SetValue(IsAttachedProperty, value);
    }

    static void IsAttachedPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
        // コントロール取得
        if (sender is not PasswordBox passwordBox)
        {
            return;
        }

        // イベントハンドラ削除
        if ((bool)e.OldValue)
        {
            passwordBox.PasswordChanged -= PasswordChanged;
        }

        // イベントハンドラ設定
        if ((bool)e.NewValue)
        {
            passwordBox.PasswordChanged += PasswordChanged;
        }
    }

    public static readonly DependencyProperty PasswordProperty =
        DependencyProperty.RegisterAttached("Password", typeof(string),
            typeof(PasswordBoxHelper), new FrameworkPropertyMetadata
            {
                BindsTwoWayByDefault = true,
                DefaultValue = string.Empty,
                PropertyChangedCallback = PasswordPropertyChanged
            });

    public static string GetPassword(DependencyObject obj)
    {
        return (string)obj.GetValue(PasswordProperty);
    }

    public static void SetPassword(DependencyObject obj, string value)
    {
        obj.SetValue(PasswordProperty, value);
    }

    static void PasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
        // コントロール取得
        if (sender is not PasswordBox passwordBox)
        {
            return;
        }

        // 新しい値取得
        var newValue = (string)e.NewValue;

        // PasswordBoxにAttachされていない場合はAttachする
        if (!GetIsAttached(passwordBox))
        {
            SetIsAttached(passwordBox, true);
        }

        // ViewModelの値と、PasswordBoxのPasswordの値が異なる場合、ViewModelの値をセットしてからイベントハンドラ追加
        if (string.IsNullOrEmpty(passwordBox.Password) && string.IsNullOrEmpty(newValue))
        {
            return;
        }

        // When the change came from PasswordChanged the box already holds the value, so this check
        // ends the round trip; the both-empty check above treats null and empty as equal in the
        // same way.
        if (passwordBox.Password == newValue)
        {
            return;
        }

        // Detaching around the write keeps this assignment from raising PasswordChanged into
        // SetPassword while Password is still changing.
        passwordBox.PasswordChanged -= PasswordChanged;
        passwordBox.Password = newValue;
        passwordBox.PasswordChanged += PasswordChanged;
    }

    static void PasswordChanged(object sender, RoutedEventArgs e)
    {
        // コントロール取得
        if (sender is not PasswordBox passwordBox)
        {
            return;
        }

        // ViewModel側にパスワードを設定
        SetPassword(passwordBox, passwordBox.Password);
    }
}
